/*
 * Wraps one tblDRSPlant row (a TDRSPlant) for the mobile API. Its columns are exposed as
 * properties, and the linked Plant is kept as a separate object that the row refers to only
 * through PlantFK. The key and GUID-plus-sequence Load overloads look rows up and pass each match
 * to the row-based Load, which rebuilds the Plant from PlantFK. Save inserts while Token is 0 or
 * less and updates otherwise, writing the Plant's token into PlantFK and stamping DateModified.
 * The GetList overloads return every row, rows from a key upward, or rows modified since a date,
 * each wrapped in a new DRSPlant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// The Plants used to lay a network of seals.
    /// </summary>
    public class DRSPlant : MobileAppObject
    {
        /// <summary>
        /// Fixes the direction reported to the base class; it is the same value for every instance.
        /// </summary>
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        /// <summary>
        /// Backing row for every column property. It starts empty so getters return defaults, with
        /// Token 0, before any Load, and Load replaces it as a whole.
        /// </summary>
        private TDRSPlant tDRSPlant = new TDRSPlant();

        /// <summary>
        /// Held apart from the row, which stores only PlantFK. Load rebuilds it from PlantFK and
        /// Save writes its Token back, so assigning Plant reaches the database only on the next
        /// Save.
        /// </summary>
        private Plant _Plant = null;

        /// <summary>
        /// Mobile Transaction Token
        /// </summary>
        public int Token
        {
            // This is the database-generated key. It stays 0 until Save inserts the row and copies
            // the new key back, and Save treats 0 or less as the signal to insert rather than
            // update.
            get
            {
                return tDRSPlant.DRSPlantPK;
            }
        }

        /// <summary>
        /// GUID of DRS of which this is a member.
        /// </summary>
        public string DRSPlantGUID
        {
            // Stored as a Guid in the row; the base class helpers convert between it and the
            // string that callers see.
            get
            {
                return base.FromGuid(tDRSPlant.DRSPlantGUID);
            }
            set
            {
                tDRSPlant.DRSPlantGUID = base.ToGuid(value);
            }
        }

        /// <summary>
        /// Sequence number in client DB.
        /// </summary>
        public int TSequence
        {
            get
            {
                return tDRSPlant.TSequence;
            }
            set
            {
                tDRSPlant.TSequence = value;
            }
        }

        /// <summary>
        /// Kept internal, so the parent DRS key can be read or set only from within this assembly.
        /// </summary>
        internal int DRSFK
        {
            get
            {
                return tDRSPlant.DRSFK;
            }
            set
            {
                tDRSPlant.DRSFK = value;
            }
        }

        /// <summary>
        /// The plant used to lay a seal.
        /// </summary>
        public Plant Plant
        {
            get
            {
                return this._Plant;
            }
            set
            {
                _Plant = value;
            }
        }

        /// <summary>
        /// Plant Usage hours at the time sealing of a DRS
        /// </summary>
        public decimal UseageHours
        {
            get
            {
                return tDRSPlant.UseageHours;
            }
            set
            {
                tDRSPlant.UseageHours = value;
            }
        }

        /// <summary>
        /// Modified date on the server.
        /// </summary>
        public DateTime DateModified
        {
            // Read-only here; Save stamps the stored row with DateTime.Now, which is local time.
            get
            {
                return tDRSPlant.DateModified;
            }
        }

        /// <summary>
        /// Default contructor.
        /// </summary>
        public DRSPlant()
        {
        }
        
        /// <summary>
        /// Constructor used by WCF
        /// </summary>
        /// <param name="token"></param>
        public DRSPlant(int token)
            : base(token)
        {
        }

        /// <summary>
        /// Constructor loading by token through a database manager.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="dbm"></param>
        public DRSPlant(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal DRSPlant(Database db, TDRSPlant tmao)
            : base(db, tmao)
        {
        }

        internal DRSPlant(Database db, int token)
            : base(db, token)
        {
        }

        /// <summary>
        /// Constructor by client GUID and sequence number.
        /// </summary>
        /// <param name="tGuid"></param>
        /// <param name="tSequence"></param>
        public DRSPlant(System.Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        /// <summary>
        /// Constructor by client GUID and sequence number through a database manager.
        /// </summary>
        /// <param name="tGuid"></param>
        /// <param name="tSequence"></param>
        /// <param name="dbm"></param>
        public DRSPlant(System.Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        /// <summary>
        /// Summary string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: Token 12 and TSequence 3 give "12 - ", then the GUID text, then "/3".
            return String.Format("{0} - {1}/{2}", Token, DRSPlantGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The cast throws InvalidCastException for any other row type. The row instance itself
            // is kept rather than copied, so later property sets change that same instance.
            this.tDRSPlant = (TDRSPlant)tmao;
            // Cleared first so that a row without a plant never keeps the Plant from an earlier
            // load.
            this._Plant = null;
            // A PlantFK of 0 or less means no plant; any higher value loads the Plant from the
            // same db by that key.
            if (tDRSPlant.PlantFK > 0)
                this._Plant = new Plant(db, tDRSPlant.PlantFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSPlant> llTDRSPlant;

            // The key is the primary key, so at most one row matches. If none does, the object
            // keeps whatever state it already had.
            llTDRSPlant = from ttable in db.DRSPlantTable
                           where ttable.DRSPlantPK == token
                           select ttable;

            if (llTDRSPlant != null)
                foreach (TDRSPlant ltable in llTDRSPlant)
                    Load(db, ltable);
        }

        internal override void Load(Database db, System.Guid tGuid, int tSequence)
        {
            IQueryable<TDRSPlant> llTDRSPlant;

            // If several rows share this GUID and sequence, each is loaded in turn, overwriting
            // the last, so the final one enumerated wins.
            llTDRSPlant = from ttable in db.DRSPlantTable
                          where ttable.DRSPlantGUID == tGuid && ttable.TSequence == tSequence
                          select ttable;

            if (llTDRSPlant != null)
                foreach (TDRSPlant ltable in llTDRSPlant)
                    Load(db, ltable);
        }

        internal override int Save(Database db)
        {
            if (this.Token <= 0)
            {
                // The insert goes through a new row built from the held one, not through the held
                // row itself.
                TDRSPlant newtable = new TDRSPlant(tDRSPlant);

                newtable.DateModified = System.DateTime.Now;
                // Zero when there is no Plant, which is the same value Load reads as no plant.
                newtable.PlantFK = (Plant != null) ? Plant.Token : 0;

                db.DRSPlantTable.InsertOnSubmit(newtable);
                db.WS_DRS.SubmitChanges();
                // After SubmitChanges the generated key is on newtable. Copying it back makes
                // Token positive, so the next Save takes the update branch; for example, if the
                // database assigns 57, Token becomes 57 and Save returns 57.
                tDRSPlant.DRSPlantPK = newtable.DRSPlantPK;
            }
            else
            {
                TDRSPlant savetable = null;

                // Looks up the stored row by key and keeps the last match; with a primary key
                // there is at most one.
                var temptable = from ltable in db.DRSPlantTable
                                where ltable.DRSPlantPK == this.Token
                                select ltable;

                if (temptable != null)
                    foreach (TDRSPlant ltable in temptable)
                        savetable = ltable;

                // If no stored row has this key, nothing is changed, SubmitChanges still runs, and
                // the unchanged Token is returned.
                if (savetable != null)
                {
                    // Copy overwrites every column, including the key and DateModified, so PlantFK
                    // and DateModified have to be set after it.
                    savetable.Copy(tDRSPlant);
                    savetable.PlantFK = (Plant != null) ? Plant.Token : 0;
                    savetable.DateModified = System.DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held row instance, which is the one Load took from db's table, and
            // submits at once.
            db.DRSPlantTable.DeleteOnSubmit(tDRSPlant);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            // The returned list is never null; it is empty when the table has no rows.
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TDRSPlant> sTDRSPlant = null;
            sTDRSPlant = from ttable in db.DRSPlantTable
                          select ttable;

            if (sTDRSPlant != null)
                foreach (TDRSPlant ltable in sTDRSPlant)
                    list.Add(new DRSPlant(db, ltable));

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TDRSPlant> sTDRSPlant = null;
            // The lower bound is inclusive: sinceToken 10 returns keys 10, 11 and above, so
            // passing the last key already seen returns that row again.
            sTDRSPlant = from ttable in db.DRSPlantTable
                          where ttable.DRSPlantPK >= sinceToken
                          select ttable;

            if (sTDRSPlant != null)
                foreach (TDRSPlant ltable in sTDRSPlant)
                    list.Add(new DRSPlant(db, ltable));

            return list;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();

            IQueryable<TDRSPlant> sTDRSPlant = null;
            // Inclusive as well, so a row stamped exactly at sinceModifiedDate is returned. The
            // stored values come from DateTime.Now in Save, which is local time.
            sTDRSPlant = from ttable in db.DRSPlantTable
                          where ttable.DateModified >= sinceModifiedDate
                          select ttable;

            if (sTDRSPlant != null)
                foreach (TDRSPlant ltable in sTDRSPlant)
                    list.Add(new DRSPlant(db, ltable));

            return list;
        }

    }
}
