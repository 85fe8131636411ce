// Stand-in for the master's side of the service that finds and commands the test workplaces on the LAN
// (stubs/NetworkLocal). It contacts nothing: its workplaces are read from the application's config,
// appSettings key "UpdkWorkplaces", entries "title=address" separated by ';' (an entry without '='
// is an address used as its own title). Absent or empty, one workplace on this machine.
using System;
using System.Collections.ObjectModel;
using System.Configuration;

namespace Pelronix.Network.Local.Master
{
    public class UpdkService
    {
        public static readonly string WorkplacesSettingKey = "UpdkWorkplaces";
        static readonly string DefaultWorkplaces = "Рабочее место 1=127.0.0.1";

        public UpdkService()
        {
            string setting = ConfigurationManager.AppSettings[WorkplacesSettingKey];

            if (string.IsNullOrWhiteSpace(setting))
                setting = DefaultWorkplaces;

            foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrWhiteSpace(entry)) continue;

                int separator = entry.IndexOf('=');
                string address = entry.Substring(separator + 1).Trim();
                string title = separator < 0 ? address : entry.Substring(0, separator).Trim();

                Clients.Add(new UpdkClientProxy(title, address));
            }
        }

        /// <summary>
        /// The workplaces connected to the master.
        /// </summary>
        public ObservableCollection<UpdkClientProxy> Clients { get; } = new ObservableCollection<UpdkClientProxy>();
    }
}
