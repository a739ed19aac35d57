/*
 * Maps one row of tblWeatherCondition for LINQ to SQL; WeatherCondition wraps an instance of it,
 * filling it with Copy and resetting it with Clear.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;

using Valtelix.Mobile.WSMobileAppAPI.Properties;

namespace Valtelix.Mobile.WSMobileAppAPI
{
  [Table(Name = "tblWeatherCondition")]
  internal class TWeatherCondition : TMobileAppObject
  {
    [Column(IsPrimaryKey = true, Name = "WeatherConditionPK", IsDbGenerated = true)]
    public int WeatherConditionPK { get; set; }
    [Column(Name = "WeatherConditionName")]
    public string WeatherConditionName { get; set; }
    [Column(Name = "IsArchived")]
    public bool IsArchived { get; set; }
    [Column(Name = "SequenceNumber")]
    public long SequenceNumber { get; set; }
    [Column(Name = "DateModified")]
    public DateTime DateModified { get; set; }
    /// <summary>
    /// Filled by the database; Copy leaves it untouched, while Clear sets it to null.
    /// </summary>
    [Column(Name = "TStamp", IsDbGenerated = true)]
    public byte[] TStamp { get; set; }


    public TWeatherCondition()
    { }

    public TWeatherCondition(TMobileAppObject mo)
      : base(mo)
    {
    }

    /// <summary>
    /// Copies every column except TStamp, the key included; mo must be a TWeatherCondition, or the
    /// cast throws InvalidCastException.
    /// </summary>
    public override void Copy(TMobileAppObject mo)
    {
      WeatherConditionPK = ((TWeatherCondition)mo).WeatherConditionPK;
      WeatherConditionName = ((TWeatherCondition)mo).WeatherConditionName;
      IsArchived = ((TWeatherCondition)mo).IsArchived;
      SequenceNumber = ((TWeatherCondition)mo).SequenceNumber;
      DateModified = ((TWeatherCondition)mo).DateModified;
    }

    public override void Clear()
    {
      WeatherConditionPK = 0;
      WeatherConditionName = "";
      IsArchived = false;
      SequenceNumber = 0;
      DateModified = DateTime.MinValue;
      TStamp = null;
    }
  }
}
