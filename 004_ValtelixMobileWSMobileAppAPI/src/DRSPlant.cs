/*
 * Maps the tblDRSPlant table to the TDRSPlant record and wraps one such row in the DRSPlant mobile
 * app object. The record has helpers to copy and clear its columns. DRSPlant's properties read and
 * write through the record, while the plant is kept as a separate object that Load builds from
 * PlantFK and Save turns back into that key. Load finds a row by primary key or by GUID plus
 * sequence. Save inserts when Token is zero or less and otherwise updates the stored row, stamping
 * DateModified with the current local time. The GetList overloads wrap all rows, the rows from a
 * key upward, or the rows modified since a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL mapping: each property marked Column maps to the named column of tblDRSPlant.
    /// </summary>
    [Table(Name = "tblDRSPlant")]
    class TDRSPlant : TMobileAppObject
    {
        public TDRSPlant()
        {

        }
        /// <summary>
        /// Builds a record from another one through the base constructor. Save uses it to create
        /// the row it inserts.
        /// </summary>
        public TDRSPlant(TMobileAppObject mo)
            : base(mo)
        {
        }
        /// <summary>
        /// Copies each mapped column from mo, including the primary key. The cast throws
        /// InvalidCastException if mo is not a TDRSPlant.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSPlantPK = ((TDRSPlant)mo).DRSPlantPK;
            DRSPlantGUID = ((TDRSPlant)mo).DRSPlantGUID;
            TSequence = ((TDRSPlant)mo).TSequence;
            DRSFK = ((TDRSPlant)mo).DRSFK;
            PlantFK = ((TDRSPlant)mo).PlantFK;
            UseageHours = ((TDRSPlant)mo).UseageHours;
            DateModified = ((TDRSPlant)mo).DateModified;
        }
        /// <summary>
        /// Resets each column to its default value: zero, Guid.Empty or DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            DRSPlantPK = 0;
            DRSPlantGUID = Guid.Empty;
            TSequence = 0;
            DRSFK = 0;
            PlantFK = 0;
            UseageHours = 0;
            DateModified = DateTime.MinValue;
        }

        #region Fields

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL writes it back into the object
        /// during SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DRSPlantPK" , IsDbGenerated = true)]
        public int DRSPlantPK { get; set; }

        [Column(Name = "DRSPlantGUID")]
        public Guid DRSPlantGUID { get; set; }

        [Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [Column(Name = "DRSFK")]
        public int DRSFK { get; set; }

        [Column(Name = "PlantFK")]
        public int PlantFK { get; set; }

        /// <summary>
        /// Stored as a decimal, so fractional hours such as 1.5 are kept.
        /// </summary>
        [Column(Name = "UseageHours")]
        public decimal UseageHours { get; set; }

        /// <summary>
        /// Save sets this to the current local time, and GetList(db, sinceModifiedDate) filters on
        /// it.
        /// </summary>
        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        #endregion
    }

    /// <summary>
    /// DRSPlant class that manages a multi plant class object
    /// </summary>
    public class DRSPlant : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        #region Properties
        #region Table
        /// <summary>
        /// Backing record for the field properties. Load replaces it, so values set before a Load
        /// are lost.
        /// </summary>
        private TDRSPlant tDRSPlant = new TDRSPlant();
        #endregion

        #region Objects
        /// <summary>
        /// Load builds this from PlantFK and Save writes it back as PlantFK. Null means there is no
        /// plant.
        /// </summary>
        private Plant _Plant = null;
        #endregion

        #region Fields
        /// <summary>
        /// Token has no setter. A new DRSPlant reports 0 until Save inserts it and copies back the
        /// generated key.
        /// </summary>
        public int Token { get { return tDRSPlant.DRSPlantPK; } }
        /// <summary>
        /// The GUID travels as a string through the inherited FromGuid and ToGuid helpers. Together
        /// with TSequence it is the alternate key used by Load.
        /// </summary>
        public string DRSPlantGUID { get { return FromGuid(tDRSPlant.DRSPlantGUID); } set { tDRSPlant.DRSPlantGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSPlant.TSequence; } set { tDRSPlant.TSequence = value; } }
        /// <summary>
        /// Key of the parent DRS row, which only code inside this assembly can set.
        /// </summary>
        internal int DRSFK { get { return tDRSPlant.DRSFK; } set { tDRSPlant.DRSFK = value; } }
        public Plant Plant { get { return _Plant; } set { _Plant = value; } }
        public decimal UseageHours { get { return tDRSPlant.UseageHours; } set { tDRSPlant.UseageHours = value; } }
        /// <summary>
        /// DateModified has no setter. Its value comes from the loaded record, and Save stamps the
        /// stored row instead.
        /// </summary>
        public DateTime DateModified { get { return tDRSPlant.DateModified; } }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// DRSPlant constructor.
        /// </summary>
        public DRSPlant()
        {

        }

        /// <summary>
        /// DRSPlant constructor.
        /// </summary>
        public DRSPlant(int token)
            : base(token)
        {

        }

        /// <summary>
        /// DRSPlant constructor.
        /// </summary>
        public DRSPlant(int token, DatabaseManager dbm)
            : base(token, dbm)
        {

        }

        /// <summary>
        /// GetList uses this constructor to wrap each fetched record.
        /// </summary>
        internal DRSPlant(Database db, TDRSPlant tmao)
            : base(db, tmao)
        {
        }

        internal DRSPlant(Database db, int token) 
            : base(db, token)
        {
            
        }

        /// <summary>
        /// DRSPlant constructor.
        /// </summary>
        public DRSPlant(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {

        }

        /// <summary>
        /// DRSPlant constructor.
        /// </summary>
        public DRSPlant(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {

        }
        #endregion

        /// <summary>
        /// Formats the key, the GUID text and the sequence. For example, Token 12 and TSequence 3
        /// give "12 - &lt;guid text&gt;/3".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} - {1}/{2}", Token, DRSPlantGUID, TSequence);
        }

        /// <summary>
        /// Adopts the given record and rebuilds the plant. A PlantFK of zero or less leaves _Plant
        /// null, while PlantFK 7 gives new Plant(db, 7). The cast throws if tmao is not a
        /// TDRSPlant.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSPlant = (TDRSPlant)tmao;

            // Reset
            _Plant = null;

            // Create objects
            if (tDRSPlant.PlantFK > 0)
                _Plant = new Plant(db, tDRSPlant.PlantFK);
        }

        /// <summary>
        /// Loads by primary key. With no match the object keeps its state; if several rows matched,
        /// the last one loaded would win.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSPlant> ttables = null;
            ttables = from ttable in db.DRSPlantTable where ttable.DRSPlantPK == token select ttable;
            if (ttables != null)
            {
                foreach (TDRSPlant ttable in ttables)
                {
                    Load(db, ttable);
                }
            }
        }
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSPlant> ttables = null;
            // Alternate lookup by GUID and sequence, following the same rules as the key lookup.
            ttables = from ttable in db.DRSPlantTable where ttable.DRSPlantGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (ttables != null)
            {
                foreach (TDRSPlant ttable in ttables)
                {
                    Load(db, ttable);
                }
            }
        }

        /// <summary>
        /// Returns the primary key. On both the insert and update paths a missing plant is stored
        /// as PlantFK 0.
        /// </summary>
        internal override int Save(Database db)
        {
            // Insert path. The record that gets inserted is stamped with the current time as its
            // DateModified.
            if (Token <= 0)
            {
                // From Table Parent
                var inserttDRSPlant = new TDRSPlant(tDRSPlant)
                {
                    DateModified = DateTime.Now
                };

                // From Objects
                inserttDRSPlant.PlantFK = _Plant != null ? _Plant.Token : 0;

                // Save
                db.DRSPlantTable.InsertOnSubmit(inserttDRSPlant);

                // Submits the insert, after which the generated key is in inserttDRSPlant. Copying
                // it into the held record makes Token report the key, so the next Save updates
                // instead of inserting again.
                db.WS_DRS.SubmitChanges();

                // Maintain Key Copy
                tDRSPlant.DRSPlantPK = inserttDRSPlant.DRSPlantPK;
            }
            else
            {
                // Update Database
                TDRSPlant updatetDRSPlant = null;
                IQueryable<TDRSPlant> ttables = null;
                // Update path. Finds the stored row by Token so the changes go through the entity
                // the context tracks.
                ttables = from ttable in db.DRSPlantTable where ttable.DRSPlantPK == Token select ttable;
                if (ttables != null)
                {
                    foreach (TDRSPlant ttable in ttables)
                        updatetDRSPlant = ttable;
                }
                if (updatetDRSPlant != null)
                {
                    // Copy moves every column of the held record onto the stored row, including
                    // the unchanged key. The plant key and DateModified are then overwritten.
                    updatetDRSPlant.Copy(tDRSPlant);

                    // From Objects
                    updatetDRSPlant.PlantFK = _Plant != null ? _Plant.Token : 0;
                    updatetDRSPlant.DateModified = DateTime.Now;
                }

                // Runs even when no row matched. In that case nothing is written and Token is
                // still returned.
                db.WS_DRS.SubmitChanges();
            }

            // Return key
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held record, so it should be one this context loaded. The plant itself
            // is left in place.
            db.DRSPlantTable.DeleteOnSubmit(tDRSPlant);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Wraps every row of the table, with no filter and no order.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSPlant> ttables = null;
            ttables = from ttable in db.DRSPlantTable select ttable;
            if (ttables != null)
            {
                foreach (TDRSPlant ttable in ttables)
                    tmaos.Add(new DRSPlant(db, ttable));
            }

            return tmaos;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSPlant> ttables = null;
            // The comparison is inclusive: sinceToken 50 returns the rows with keys 50 and above.
            ttables = from ttable in db.DRSPlantTable where ttable.DRSPlantPK >= sinceToken select ttable;
            if (ttables != null)
            {
                foreach (TDRSPlant ttable in ttables)
                    tmaos.Add(new DRSPlant(db, ttable));
            }

            return tmaos;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tmaos = new List<MobileAppObject>();

            IQueryable<TDRSPlant> ttables = null;
            // Inclusive, so a row stamped exactly at sinceModifiedDate comes back again.
            ttables = from ttable in db.DRSPlantTable where ttable.DateModified >= sinceModifiedDate select ttable;
            if (ttables != null)
            {
                foreach (TDRSPlant ttable in ttables)
                    tmaos.Add(new DRSPlant(db, ttable));
            }

            return tmaos;
        }

    }
}
