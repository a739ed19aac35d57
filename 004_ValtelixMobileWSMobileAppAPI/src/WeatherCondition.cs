/*
 * Wraps one weather condition row, held in tWeatherCondition, with properties that read and write
 * that row directly. Save writes the row through the Database's WS_DRS context: it inserts when
 * Token is 0 or less, and otherwise copies the held values onto the stored row with that key. The
 * list methods wrap each matching row in a new WeatherCondition, and the paged sequence variant
 * reports the last number it returned for use in the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Resources;

using Valtelix.Mobile.WSMobileAppAPI.Properties;

namespace Valtelix.Mobile.WSMobileAppAPI
{
  public class WeatherCondition : MobileAppObject
  {
    internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }

    #region member data

    /// <summary>
    /// Starts as a blank row; Load and Save swap in other row objects rather than copying into this
    /// one.
    /// </summary>
    TWeatherCondition tWeatherCondition = new TWeatherCondition();

    #endregion

    #region accessors and modifiers

    /// <summary>
    /// Read-only: the database generates the key on insert, and a value of 0 or less tells Save to
    /// insert.
    /// </summary>
    public int Token { get { return tWeatherCondition.WeatherConditionPK; } }
    public string WeatherConditionName { get { return tWeatherCondition.WeatherConditionName; } set { tWeatherCondition.WeatherConditionName = value; } }
    public bool IsArchived { get { return tWeatherCondition.IsArchived; } set { tWeatherCondition.IsArchived = value; } }
    public long SequenceNumber { get { return tWeatherCondition.SequenceNumber; } set { tWeatherCondition.SequenceNumber = value; } }
    /// <summary>
    /// DateModified and TStamp have no setters; Save sets the first, and the database fills the
    /// second.
    /// </summary>
    public DateTime DateModified { get { return tWeatherCondition.DateModified; } }
    public byte[] TStamp { get { return tWeatherCondition.TStamp; } }

    #endregion

    public WeatherCondition()
    {
    }

    public WeatherCondition(int token)
      : base(token)
    {
    }

    public WeatherCondition(int token, DatabaseManager dbm)
      : base(token, dbm)
    {
    }

    internal WeatherCondition(Database db, TWeatherCondition tmao)
      : base(db, (TMobileAppObject)tmao)
    {
    }

    internal WeatherCondition(Database db, int token)
      : base(db, token)
    {
    }

    public override string ToString()
    {
      return string.Format("{0} - {1}", Token, WeatherConditionName);
    }

    internal override void Load(Database db, TMobileAppObject tmao)
    {
      // Keeps a reference to the given row, so the wrapper and the caller share one object.
      tWeatherCondition = (TWeatherCondition)tmao;
    }

    internal override void Load(Database db, int token)
    {
      IQueryable<TWeatherCondition> q = null;
      // Only a key match replaces the held row; otherwise it keeps whatever it held before.
      q = from ttable in db.WeatherConditionTable where (ttable.WeatherConditionPK == token) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          Load(db, (TMobileAppObject)t);
      }
    }

    internal override int Save(Database db)
    {
      if (Token <= 0)
      {
        // A new row is inserted from the held values. After SubmitChanges, LINQ to SQL fills in
        // its generated key and TStamp, and holding that row makes Token return the new key.
        TWeatherCondition t = new TWeatherCondition((TMobileAppObject)tWeatherCondition);
        t.DateModified = DateTime.Now;
        db.WeatherConditionTable.InsertOnSubmit(t);
        db.WS_DRS.SubmitChanges();
        tWeatherCondition = t;
      }
      else
      {
        // If the token matches no row, t stays null and the held row is kept as it is.
        TWeatherCondition t = null;
        IQueryable<TWeatherCondition> q = null;
        q = from ttable in db.WeatherConditionTable where (ttable.WeatherConditionPK == Token) select ttable;
        if (q != null)
        {
          foreach (TWeatherCondition t3 in q)
            t = t3;
        }
        if (t != null)
        {
          // Copy writes every column except TStamp onto the tracked row, the key included, which
          // is the same value the row was found by.
          t.Copy(tWeatherCondition);
          t.DateModified = DateTime.Now;
        }
        db.WS_DRS.SubmitChanges();
        if (t != null)
          tWeatherCondition = t;
      }

      return Token;
    }
    internal override void Remove(Database db)
    {
      // Deletes the held row object and submits straight away.
      db.WeatherConditionTable.DeleteOnSubmit(tWeatherCondition);
      db.WS_DRS.SubmitChanges();
    }

    internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();
      IQueryable<TWeatherCondition> q = null;
      // The cutoff is inclusive: a row archived and modified exactly at olderThanModifiedDate
      // qualifies.
      q = from ttable in db.WeatherConditionTable where (ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
      }
      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWeatherCondition> q = null;

      q = from ttable in db.WeatherConditionTable where (ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWeatherCondition> q = null;

      // Keys from sinceToken upward, sinceToken itself included, with archived rows skipped.
      q = from ttable in db.WeatherConditionTable where (ttable.WeatherConditionPK >= sinceToken && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWeatherCondition> q = null;

      // Live rows changed at or after sinceModifiedDate.
      q = from ttable in db.WeatherConditionTable where (ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWeatherCondition> q = null;

      // A positive number returns every later row, archived or not, so clients see archival; 0 or
      // less returns only live rows, so a first pull from 0 gets the full current list.
      if (sinceSequenceNumber > 0)
        q = from ttable in db.WeatherConditionTable where (ttable.SequenceNumber > sinceSequenceNumber) select ttable;
      else
        q = from ttable in db.WeatherConditionTable where (ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
    {
      // If the page is empty, the out value stays equal to the input.
      topReturnedSequenceNumber = sinceSequenceNumber;
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWeatherCondition> q = null;

      if (sinceSequenceNumber > 0)
        q = from ttable in db.WeatherConditionTable where (ttable.SequenceNumber > sinceSequenceNumber) orderby ttable.SequenceNumber select ttable;
      else
        q = from ttable in db.WeatherConditionTable where (ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false) orderby ttable.SequenceNumber select ttable;
      // Take is applied after the orderby, so the page holds the lowest sequence numbers past the
      // starting point.
      q = q.Take((int)maxResultCount);
      if (q != null)
      {
        foreach (TWeatherCondition t in q)
          tmaol.Add(new WeatherCondition(db, t));
        // For instance, starting at 0 with max 2 and live numbers 3, 7 and 9, the page is 3 and 7,
        // and the out value is 7.
        if (tmaol.Count > 0)
          topReturnedSequenceNumber = ((WeatherCondition)tmaol[tmaol.Count - 1]).SequenceNumber;
      }

      return tmaol;
    }
  }
}
