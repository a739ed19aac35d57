/*
 * Maps the MobileApplicationVersions table for LINQ to SQL through its one mapped column, a long
 * primary key that the database generates on insert.
 */
using System;

namespace WeldaVia
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="MobileApplicationVersions")]
    public class MobileApplicationVersion
	{
        private long _mobileApplicationVersionID;

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, Name="MobileApplicationVersionID", IsDbGenerated=true)]
        public long MobileApplicationVersionID
        {
            get
            {
                return this._mobileApplicationVersionID;
            }
            set
            {
                this._mobileApplicationVersionID = value;
            }
        }
	}
}
