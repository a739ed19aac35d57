/*
 * Maps one WhiteList row for LINQ to SQL: a device identifier and its details tied to an
 * application, a whitelisted flag, archival state and insert and update audit fields. Copy takes
 * every column from another instance, and Clear resets them all, with ApplicationID as the one
 * exception.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;

using Valtelix.Mobile.WSMobileAppAPI.Properties;

namespace Valtelix.Mobile.WSMobileAppAPI
{
  [Table(Name = "WhiteList")]
  internal class TWhiteList : TMobileAppObject
  {
    /// <summary>
    /// The database assigns this on insert, and LINQ to SQL reads it back once the row is
    /// submitted.
    /// </summary>
    [Column(IsPrimaryKey = true, Name = "_id", IsDbGenerated = true)]
    public long _id { get; set; }
    [Column(Name = "DeviceID")]
    public string DeviceID { get; set; }
    [Column(Name = "ApplicationID")]
    public int ApplicationID { get; set; }
    [Column(Name = "DeviceDetails")]
    public string DeviceDetails { get; set; }
    [Column(Name = "Whitelisted")]
    public bool Whitelisted { get; set; }
    [Column(Name = "DateAdded")]
    public DateTime DateAdded { get; set; }
    [Column(Name = "IsArchived")]
    public bool IsArchived { get; set; }
    [Column(Name = "InsertedBy")]
    public int InsertedBy { get; set; }
    [Column(Name = "InsertedDate")]
    public DateTime InsertedDate { get; set; }
    [Column(Name = "UpdatedBy")]
    public int UpdatedBy { get; set; }
    [Column(Name = "UpdatedDate")]
    public DateTime UpdatedDate { get; set; }


    public TWhiteList()
    { }

    public TWhiteList(TMobileAppObject mo)
      : base(mo)
    {
    }

    /// <summary>
    /// Copies all eleven columns, the key included; mo must be a TWhiteList, or the cast throws
    /// InvalidCastException.
    /// </summary>
    public override void Copy(TMobileAppObject mo)
    {
      _id = ((TWhiteList)mo)._id;
      DeviceID = ((TWhiteList)mo).DeviceID;
      ApplicationID = ((TWhiteList)mo).ApplicationID;
      DeviceDetails = ((TWhiteList)mo).DeviceDetails;
      Whitelisted = ((TWhiteList)mo).Whitelisted;
      DateAdded = ((TWhiteList)mo).DateAdded;
      IsArchived = ((TWhiteList)mo).IsArchived;
      InsertedBy = ((TWhiteList)mo).InsertedBy;
      InsertedDate = ((TWhiteList)mo).InsertedDate;
      UpdatedBy = ((TWhiteList)mo).UpdatedBy;
      UpdatedDate = ((TWhiteList)mo).UpdatedDate;
    }

    public override void Clear()
    {
      _id = 0;
      DeviceID = "";
      // Unlike the other fields, this does not reset to zero: a cleared entry takes the
      // application ID from the project settings.
      ApplicationID = Settings.Default.ApplicationID;
      DeviceDetails = "";
      Whitelisted = false;
      DateAdded = DateTime.MinValue;
      IsArchived = false;
      InsertedBy = 0;
      InsertedDate = DateTime.MinValue;
      UpdatedBy = 0;
      UpdatedDate = DateTime.MinValue;
    }
  }
}
