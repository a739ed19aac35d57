using System;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;

namespace BackOffice
{
    /// <summary>
    /// A back-office program's calls into the data library: enrols a device and a user for the
    /// host, pushes a Job and a Material to the devices, lists the DRSs they sent, sets a DRS
    /// number and tidies up. Usage: BackOffice.exe DEVICEID USERNAME PASSWORD
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            MobileAppAPI.SetMobileObject(new MobileDevice { DeviceID = args[0], DeviceDetails = "Enrolled by BackOffice", Whitelisted = true });
            MobileAppAPI.SetMobileObject(new MobileUser { FirstName = args[1], LastName = "", UserName = args[1], Password = args[2], IsUserEnabled = true });
            Console.WriteLine("Whitelisted {0}; user {1} sends PasswordHash {2}", args[0], args[1], ValtelixHash.md5(args[2]));

            Job job = new Job { JobDate = DateTime.Today, CustomerName = "County Council", OrderNo = "PO-1001", Site = "A38 Northbound", JobCode = "J-1001", FixedBonusRate = 12.5m };
            Console.WriteLine("Job {0} pushed", MobileAppAPI.SetMobileObject(job));

            StockLocation depot = new StockLocation { StockLocationName = "Main depot" };
            MobileAppAPI.SetMobileObject(depot);
            Material material = new Material { MaterialName = "Thermoplastic white", Unit = "kg", BatchNoRequired = true };
            material.MaterialStockLocations.Add(new MaterialStockLocation { StockLocation = depot });
            Console.WriteLine("Material {0} pushed", MobileAppAPI.SetMobileObject(material));

            foreach (DRS drs in MobileAppAPI.GetDRSList().Cast<DRS>())
            {
                Console.WriteLine("DRS {0} from job {1}, {2} to {3}", drs.DRSGUID, drs.JobCode, drs.StartDateTime, drs.FinishDateTime);
                if (string.IsNullOrEmpty(drs.DRSNo))
                    Console.WriteLine("  DRS number {0} set", MobileAppAPI.SetDRSNumber(drs.DRSGUID, "DRS-" + drs.Token));
            }

            Console.WriteLine("TidyUp: {0} errors", MobileAppAPI.TidyUp(EMobileAppDirection.ClientToMobile).Count + MobileAppAPI.TidyUp(EMobileAppDirection.MobileToClient).Count);
        }
    }
}
