/*
 * Wraps one waiting-time reason row, held in tWaitingTimeReason, and forwards its public
 * properties to that row. The overrides read and write it through a Database: Load fetches a row
 * by key, and Save inserts when Token is 0 or less and otherwise updates the stored row with that
 * key, stamping DateModified either way; Remove deletes the row. Each list method builds a new
 * WaitingTimeReason around every matching row. The sequence-number variants let a caller pull the
 * changes made after the highest number it already holds.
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
  public class WaitingTimeReason : MobileAppObject
  {
    internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }

    #region member data

    /// <summary>
    /// An empty row until Load or Save replaces the reference, so properties can be set before the
    /// first save.
    /// </summary>
    TWaitingTimeReason tWaitingTimeReason = new TWaitingTimeReason();

    #endregion

    #region accessors and modifiers

    /// <summary>
    /// No setter: the key comes from the stored row, and a value of 0 or less makes Save insert.
    /// </summary>
    public int Token { get { return tWaitingTimeReason.WaitingTimeReasonPK; } }
    public string WaitingTimeReasonName { get { return tWaitingTimeReason.WaitingTimeReasonName; } set { tWaitingTimeReason.WaitingTimeReasonName = value; } }
    public bool IsPhotoRequired { get { return tWaitingTimeReason.IsPhotoRequired; } set { tWaitingTimeReason.IsPhotoRequired = value; } }
    public bool IsArchived { get { return tWaitingTimeReason.IsArchived; } set { tWaitingTimeReason.IsArchived = value; } }
    public long SequenceNumber { get { return tWaitingTimeReason.SequenceNumber; } set { tWaitingTimeReason.SequenceNumber = value; } }
    public DateTime DateModified { get { return tWaitingTimeReason.DateModified; } }
    public byte[] TStamp { get { return tWaitingTimeReason.TStamp; } }

    #endregion

    public WaitingTimeReason()
    {
    }

    public WaitingTimeReason(int token)
      : base(token)
    {
    }

    public WaitingTimeReason(int token, DatabaseManager dbm)
      : base(token, dbm)
    {
    }

    internal WaitingTimeReason(Database db, TWaitingTimeReason tmao)
      : base(db, (TMobileAppObject)tmao)
    {
    }

    internal WaitingTimeReason(Database db, int token)
      : base(db, token)
    {
    }

    public override string ToString()
    {
      return string.Format("{0} - {1}", Token, WaitingTimeReasonName);
    }

    internal override void Load(Database db, TMobileAppObject tmao)
    {
      // Holds the given row object itself, not a copy.
      tWaitingTimeReason = (TWaitingTimeReason)tmao;
    }

    internal override void Load(Database db, int token)
    {
      // With no row for this key the loop never runs, and the held row stays as it was.
      IQueryable<TWaitingTimeReason> q = null;
      q = from ttable in db.WaitingTimeReasonTable where (ttable.WaitingTimeReasonPK == token) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          Load(db, (TMobileAppObject)t);
      }
    }

    internal override int Save(Database db)
    {
      if (Token <= 0)
      {
        // Inserts a new row built from the held values, then holds that row after the submit, so
        // later updates and Remove act on the object the context tracks.
        TWaitingTimeReason t = new TWaitingTimeReason((TMobileAppObject)tWaitingTimeReason);
        t.DateModified = DateTime.Now;
        db.WaitingTimeReasonTable.InsertOnSubmit(t);
        db.WS_DRS.SubmitChanges();
        tWaitingTimeReason = t;
      }
      else
      {
        TWaitingTimeReason t = null;
        IQueryable<TWaitingTimeReason> q = null;
        // Fetches the tracked row for this key, so the held values are copied onto it and written
        // by the submit below.
        q = from ttable in db.WaitingTimeReasonTable where (ttable.WaitingTimeReasonPK == Token) select ttable;
        if (q != null)
        {
          foreach (TWaitingTimeReason t3 in q)
            t = t3;
        }
        // If the token matches no row, nothing is copied and the held field is kept.
        if (t != null)
        {
          t.Copy(tWaitingTimeReason);
          t.DateModified = DateTime.Now;
        }
        db.WS_DRS.SubmitChanges();
        if (t != null)
          tWaitingTimeReason = t;
      }

      return Token;
    }
    internal override void Remove(Database db)
    {
      // Removes the held row object itself and submits at once.
      db.WaitingTimeReasonTable.DeleteOnSubmit(tWaitingTimeReason);
      db.WS_DRS.SubmitChanges();
    }

    internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();
      IQueryable<TWaitingTimeReason> q = null;
      // Returns archived rows whose DateModified is at or before the cutoff; live rows are never
      // picked, however old.
      q = from ttable in db.WaitingTimeReasonTable where (ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
      }
      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWaitingTimeReason> q = null;

      q = from ttable in db.WaitingTimeReasonTable where (ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWaitingTimeReason> q = null;

      // Inclusive: sinceToken 5 yields keys 5 and up, with archived rows left out.
      q = from ttable in db.WaitingTimeReasonTable where (ttable.WaitingTimeReasonPK >= sinceToken && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWaitingTimeReason> q = null;

      // Rows modified exactly at sinceModifiedDate are included.
      q = from ttable in db.WaitingTimeReasonTable where (ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
    {
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWaitingTimeReason> q = null;

      // Above 0, every row changed after the given number is sent, archived ones too, so a client
      // learns of archival. At 0 or below, only live rows with a SequenceNumber at or above it are
      // sent; for example, 0 sends the whole live set.
      if (sinceSequenceNumber > 0)
        q = from ttable in db.WaitingTimeReasonTable where (ttable.SequenceNumber > sinceSequenceNumber) select ttable;
      else
        q = from ttable in db.WaitingTimeReasonTable where (ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false) select ttable;
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
      }

      return tmaol;
    }

    internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
    {
      // An empty page hands the input number back, so the next call starts from the same place.
      topReturnedSequenceNumber = sinceSequenceNumber;
      IList<MobileAppObject> tmaol = new List<MobileAppObject>();

      IQueryable<TWaitingTimeReason> q = null;

      if (sinceSequenceNumber > 0)
        q = from ttable in db.WaitingTimeReasonTable where (ttable.SequenceNumber > sinceSequenceNumber) orderby ttable.SequenceNumber select ttable;
      else
        q = from ttable in db.WaitingTimeReasonTable where (ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false) orderby ttable.SequenceNumber select ttable;
      // Take keeps the first maxResultCount rows in the SequenceNumber order set above.
      q = q.Take((int)maxResultCount);
      if (q != null)
      {
        foreach (TWaitingTimeReason t in q)
          tmaol.Add(new WaitingTimeReason(db, t));
        // For example, with since 10, max 3 and stored numbers 11, 12, 15 and 20, rows 11, 12 and
        // 15 come back with 15 as the out value, and a call from 15 gets 20.
        if (tmaol.Count > 0)
          topReturnedSequenceNumber = ((WaitingTimeReason)tmaol[tmaol.Count - 1]).SequenceNumber;
      }

      return tmaol;
    }
  }
}
