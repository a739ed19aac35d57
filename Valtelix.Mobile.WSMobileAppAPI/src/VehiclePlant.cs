/*
 * Maps the tblVehiclePlant table for LINQ to SQL as TVehiclePlant and wraps it in VehiclePlant, a
 * MobileAppObject that links a vehicle key to a Plant loaded from PlantFK. Load replaces the held
 * row and resolves the Plant; Save inserts or updates and then adopts the row it wrote, so Token
 * and the read-only DateModified and TStamp reflect the database. Archiving splits the reads: the
 * GetList overloads return only rows whose IsArchived is false, while GetListForDeletion returns
 * only archived rows last modified on or before a cutoff.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Serialization;
using Valtelix.Mobile.WSMobileAppAPI;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblVehiclePlant")]
    internal class TVehiclePlant : TMobileAppObject
    {
        #region SQLProperties

        private int vehiclePlantPK;
        /// <summary>
        /// Assigned by the database on insert; VehiclePlant reads it as Token.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "VehiclePlantPK", IsDbGenerated = true)]
        public int VehiclePlantPK { get { return vehiclePlantPK; } set { vehiclePlantPK = value; } }

        private int vehicleFK;
        [Column(Name = "VehicleFK")]
        public int VehicleFK { get { return vehicleFK; } set { vehicleFK = value; } }

        private int plantFK;
        [Column(Name = "PlantFK")]
        public int PlantFK { get { return plantFK; } set { plantFK = value; } }
        
        private bool isArchived;
        [Column(Name = "IsArchived")]
        public bool IsArchived { get { return isArchived; } set { isArchived = value; } }

        private long sequenceNumber;
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get { return sequenceNumber; } set { sequenceNumber = value; } }

        private DateTime dateModified;
        [Column(Name = "DateModified")]
        public DateTime DateModified { get { return dateModified; } set { dateModified = value; } }

        private byte[] tStamp;
        /// <summary>
        /// Database-generated like the key, and left out of Copy.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get { return tStamp; } set { tStamp = value; } }
        #endregion

        public TVehiclePlant() : base() { }

        #region Copy Construction
        public TVehiclePlant(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Copies every column except TStamp, the key included; the argument must be a
        /// TVehiclePlant or the cast throws.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.VehiclePlantPK = ((TVehiclePlant)mo).VehiclePlantPK;
            this.VehicleFK = ((TVehiclePlant)mo).VehicleFK;
            this.PlantFK = ((TVehiclePlant)mo).PlantFK;            
            this.IsArchived = ((TVehiclePlant)mo).IsArchived;
            this.SequenceNumber = ((TVehiclePlant)mo).SequenceNumber;                        
            this.DateModified = ((TVehiclePlant)mo).DateModified;
        }
        /// <summary>
        /// Resets all columns, TStamp included, to zero, false, DateTime.MinValue or null.
        /// </summary>
        public override void Clear()
        {
            this.VehiclePlantPK = 0;
            this.VehicleFK = 0;
            this.PlantFK = 0;            
            this.IsArchived = false;
            this.SequenceNumber = 0;            
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
        #endregion
    }

    public class VehiclePlant
            : MobileAppObject
    {
        #region MobileProperties
        /// <summary>
        /// Sets the base's mobileAppDirection to ClientToMobile, the reverse of DRSOperative.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        #region AutoProperties        
        /// <summary>
        /// Read-only here: the key only changes when Save adopts the inserted row, and a value of
        /// zero or less makes Save insert.
        /// </summary>
        public int Token
        { get { return tVehiclePlant.VehiclePlantPK; } }

        /// <summary>
        /// Internal and never set by Save, so whatever vehicle key a caller assigns is written as
        /// it stands.
        /// </summary>
        internal int VehicleFK
        { get { return tVehiclePlant.VehicleFK; } set { tVehiclePlant.VehicleFK = value; }
        }

        /// <summary>
        /// Held apart from the row; Save writes its Token to PlantFK, or 0 when it is null.
        /// </summary>
        public Plant Plant
        { get { return _Plant; } set { _Plant = value; } }

        public bool IsArchived
        { get { return tVehiclePlant.IsArchived; } set { tVehiclePlant.IsArchived = value; } }

        public long SequenceNumber
        { get { return tVehiclePlant.SequenceNumber; } set { tVehiclePlant.SequenceNumber = value; } }
                      
        /// <summary>
        /// No setter: Save stamps the column with DateTime.Now on every write, and the property
        /// shows that value once the written row is adopted.
        /// </summary>
        public DateTime DateModified
        { get { return tVehiclePlant.DateModified; } }

        public byte[] TStamp
        { get { return tVehiclePlant.TStamp; } }
        #endregion

        #endregion MobileProperties

        #region Private Data
        /// <summary>
        /// The mapped row behind all column properties, replaced on Load and after each Save that
        /// finds or inserts a row.
        /// </summary>
        private TVehiclePlant tVehiclePlant = new TVehiclePlant();        
        private Plant _Plant = null;
        #endregion PrivateData

        #region Construction
        public VehiclePlant() : base() { }
        public VehiclePlant(int token) : base(token) { }
        public VehiclePlant(int token, DatabaseManager dbm) : base(token, dbm) { }
        internal VehiclePlant(Database db, TVehiclePlant tmao) : base(db, tmao) { }
        internal VehiclePlant(Database db, int token) : base(db, token) { }        
        #endregion Construction

        public override string ToString()
        {
            // Shows an empty plant name when no Plant is held, e.g. "7 - " for key 7 without one.
            return String.Format("{0} - {1}", Token, (this.Plant != null) ? this.Plant.PlantName : "");
        }

        #region Database Functions

        internal override void Load(Database db, TMobileAppObject tmao)
        {            
            // The Plant is cleared first so a row with PlantFK 0 does not keep one from an earlier
            // load.
            this.tVehiclePlant = (TVehiclePlant)tmao;            
            this._Plant = null;            
            if (tVehiclePlant.PlantFK > 0) _Plant = new Plant(db, tVehiclePlant.PlantFK);            
        }
        internal override void Load(Database db, int token)
        {
            // No match leaves the held row and Plant untouched; with several matches the last one
            // loaded wins.
            var query = from ttable in db.VehiclePlantTable
                        where ttable.VehiclePlantPK == token
                        select ttable;
            if (query != null) foreach (TVehiclePlant ttable in query) Load(db, ttable);
        }       
        /// <summary>
        /// Unlike DRSOperative.Save, both paths replace the held row with the row just written, so
        /// the generated key, the new DateModified and TStamp become visible through the
        /// properties.
        /// </summary>
        internal override int Save(Database db)
        {
            TVehiclePlant ttable;
            if (Token <= 0)
            {
                ttable = new TVehiclePlant(tVehiclePlant);
                ttable.DateModified = DateTime.Now;
                // The plant key comes from the held Plant, not from the copied row, so clearing
                // Plant saves 0.
                ttable.PlantFK = (_Plant != null) ? _Plant.Token : 0;
                db.VehiclePlantTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();
                // Adopted after SubmitChanges, by which point the inserted row carries its
                // database-generated key and stamp.
                tVehiclePlant = ttable;
            }
            else
            {
                ttable = null;
                var query = from xtable in db.VehiclePlantTable
                            where xtable.VehiclePlantPK == Token
                            select xtable;
                if (query != null) foreach (var xtable in query) ttable = xtable;
                if (ttable != null)
                {
                    // Copy brings over every held column, then PlantFK and DateModified are
                    // overwritten from the Plant and the current time.
                    ttable.Copy(tVehiclePlant);
                    ttable.PlantFK = (_Plant != null) ? _Plant.Token : 0;
                    ttable.DateModified = DateTime.Now;                    
                }
                db.WS_DRS.SubmitChanges();
                // If no row matched, the held row is kept.
                if (ttable != null)
                    tVehiclePlant = ttable;
            }
            return Token;
        }
        
        internal override void Remove(Database db)
        {
            // Deletes the held row directly; LINQ to SQL deletes only entities its context tracks,
            // so the held row should have come from a query on this db, as Load provides.
            db.VehiclePlantTable.DeleteOnSubmit(tVehiclePlant);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Only archived rows qualify, and the date test is inclusive: with a cutoff at midnight,
        /// an archived row modified exactly at midnight is returned, while one modified a second
        /// later is not.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> vpList = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> vps = null;

            vps = from ttable in db.VehiclePlantTable
                      where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true
                      select ttable;

            if (vps != null)
            {
                foreach (var ttable in vps)
                {
                    vpList.Add(new VehiclePlant(db, ttable));
                }
            }
            return vpList;
        }
        /// <summary>
        /// Every row that is not archived; archived rows are reachable only through
        /// GetListForDeletion.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> vpList = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> vps = null;

            vps = from ttable in db.VehiclePlantTable
                      where ttable.IsArchived == false
                      select ttable;

            if (vps != null)
            {
                foreach (var ttable in vps)
                {
                    vpList.Add(new VehiclePlant(db, ttable));
                }
            }
            return vpList;
        }
        /// <summary>
        /// Inclusive key bound combined with the archive filter: a sinceToken of 40 returns
        /// unarchived rows keyed 40 and up.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> vpList = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> vps = null;

            vps = from ttable in db.VehiclePlantTable
                      where ttable.VehiclePlantPK >= sinceToken && ttable.IsArchived == false
                      select ttable;

            if (vps != null)
            {
                foreach (var ttable in vps)
                {
                    vpList.Add(new VehiclePlant(db, ttable));
                }
            }
            return vpList;
        }
        
        /// <summary>
        /// Inclusive date bound, also limited to unarchived rows, so a row archived after
        /// sinceModifiedDate is left out here even though its DateModified qualifies.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> vpList = new List<MobileAppObject>();
            IQueryable<TVehiclePlant> vps = null;

            vps = from ttable in db.VehiclePlantTable
                      where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false
                      select ttable;

            if (vps != null)
            {
                foreach (var ttable in vps)
                {
                    vpList.Add(new VehiclePlant(db, ttable));
                }
            }
            return vpList;
        }
        #endregion Database Functions    
    }
}
