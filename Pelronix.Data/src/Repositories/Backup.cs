/*
 * Copies every .db file from one folder into a backup folder with a date suffix, then prunes the
 * backups so each database keeps its five newest copies. Create copies before pruning so that
 * today's copy counts among the five.
 */
using System;
using System.IO;
using System.Linq;

namespace Pelronix.Data.Repositories
{
    public static class Backup
    {
        /// <summary>
        /// Создает резервную копию.
        /// </summary>
        /// <param name="dbFolder">Путь к папке с базами данных.</param>
        /// <param name="backupFolder">Путь к папке с резервными копиями.</param>
        public static void Create(string dbFolder, string backupFolder)
        {
            copyFiles(dbFolder, backupFolder);
            cleanupFolder(backupFolder);
        }

        private static void copyFiles(string dbFolder, string backupFolder)
        {
            var files = Directory.GetFiles(dbFolder, "*.db");
            // The date is the only version marker, so a second run on the same day finds the file
            // already there and skips it rather than refreshing it.
            string dateText = DateTime.Now.ToString("yyyy-MM-dd");
            foreach (var file in files)
            {
                // The path is joined with a backslash. For example, "main.db" becomes
                // backupFolder\main-yyyy-MM-dd.db with that day's date.
                string destination = backupFolder + @"\" + Path.GetFileNameWithoutExtension(file) + "-" + dateText + ".db";

                if (!File.Exists(destination))
                    File.Copy(file, destination);
            }
        }
        private static void cleanupFolder(string backupFolder)
        {
            // у каждой БД (имя до "-yyyy-MM-dd") остаются 5 самых новых копий
            var files = Directory.GetFiles(backupFolder, "*.db").OrderByDescending(f => f).ToArray();
            // The group key strips the 14-character suffix "-yyyy-MM-dd.db", and Math.Max avoids a
            // negative length for shorter names. The list is sorted descending, ISO dates sort as
            // text, and GroupBy keeps that order, so each group lists its newest copy first.
            foreach (var dbFiles in files.GroupBy(f => f.Substring(0, Math.Max(0, f.Length - "-yyyy-MM-dd.db".Length))))
                deleteFiles(dbFiles.ToArray(), 5);
        }
        private static void deleteFiles(string[] files, int remainingFiles)
        {
            // Indices 0 to 4 survive, and every copy from the sixth onward is deleted; a group of
            // five or fewer is left alone.
            for (int i = remainingFiles; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
        }
    }
}
