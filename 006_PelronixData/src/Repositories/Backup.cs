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
            copyfiles(dbFolder, backupFolder);
            cleanupFolder(backupFolder);
        }

        private static void copyfiles(string dbFolder, string backupFolder)
        {
            var files = Directory.GetFiles(dbFolder, "*.db");
            string dateText = DateTime.Now.ToString("yyyy-MM-dd");
            foreach (var file in files)
            {
                string destination = backupFolder + @"\" + Path.GetFileNameWithoutExtension(file) + "-" + dateText + ".db";

                if (!File.Exists(destination))
                    File.Copy(file, destination);
            }
        }
        private static void cleanupFolder(string backupFolder)
        {
            var fails = Directory.GetFiles(backupFolder, "*.db").OrderBy(f => f).ToArray();
            var photosFiles = fails.Where(f => f.Contains("Photos")).ToArray();
            var otherFiles = fails.Except(photosFiles).ToArray();
            deleteFiles(photosFiles, 5);
            deleteFiles(otherFiles, 5);
        }
        private static void deleteFiles(string[] files, int reminingFiles)
        {
            for (int i = reminingFiles; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
        }
    }
}
