using System;
using System.Collections.Generic;


namespace PortalApp
{
    /// <summary>
    /// Process-wide settings. The address properties are settable so a run can change them before
    /// the networking uses them.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// Where the tablets' UDP handshake goes: the network's broadcast address; tablets started
        /// on one machine point it at loopback.
        /// </summary>
        public static string BroadcastAddress { get; set; } = System.Net.IPAddress.Broadcast.ToString();

        /// <summary>
        /// The address this tablet's UDP handshake goes out from and its TCP listener takes: null on
        /// the tablets (any address); each start on one machine takes its own loopback address.
        /// </summary>
        public static string LocalAddress { get; set; }

        /// <summary>
        /// The property cannot be reassigned, but entries can still be added or changed. Looking up
        /// a name that is not present throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<String, String> ConnectionStrings { get; } = new Dictionary<string, string>
        {
            { "DefaultConnection", "Server=sql.portal.example;Database=DefaultConnection;User ID=portal_user;Password=YOUR_PASSWORD;Trusted_Connection=False;Encrypt=False;" },
        
            // Warehouse - SQL Server
            { "Warehouse", "Data Source=sql.portal.example;Initial Catalog=warehouse;Persist Security Info=True;User ID=warehouse_user;Password=YOUR_PASSWORD;Encrypt=false;" },
            { "WarehouseProd", "Data Source=sql.portal.example;Initial Catalog=warehouse;Persist Security Info=True;User ID=warehouse_user;Password=YOUR_PASSWORD;Encrypt=false;" },
            
            // Portal - SQL Server
            { "Portal", "Data Source=sql.portal.example;Initial Catalog=Portal_dev;Persist Security Info=True;User ID=portal_user;Password=YOUR_PASSWORD;Encrypt=false;" },
            
            // Payroll Database - SQL Server
            { "Payroll", "Data Source=sql.portal.example;Initial Catalog=DEV_payroll;Persist Security Info=True;User ID=payroll_user;Password=YOUR_PASSWORD;Encrypt=false;" }
        };
    }
}
