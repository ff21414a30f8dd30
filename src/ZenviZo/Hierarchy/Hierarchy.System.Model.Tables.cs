/*
 * Describes one source table for the hierarchy: the names of its id, parent-id, foreign-id and
 * text columns, optional value, filter, tooltip, image, URL and tag columns, and an optional
 * loaded DataTable. Each instance also acts as a container of child tables, kept in a Hashtable
 * keyed by table name. Because the constructors are internal, outside code builds child tables
 * through the Add overloads, which construct, register and return them; the indexer, Remove and
 * Clear then work on that same Hashtable.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
namespace ZenviZo.Hierarchy
{
	/// <summary>
	/// Hierarchy free implementation of table structure
	/// </summary>
	[Serializable()]
	public class HierarchyTable
    {
        #region Fields
        internal string m_TableName;
        internal string m_IdField;
        internal string m_ParentIdField;
        internal string m_ForeignIdField;
        internal string m_TextField;
        internal string m_ValueField;
        internal string m_WhereCondition;
        internal string m_ToolTipField;
        internal string m_ImageNameField;
        internal string m_UrlField;
        internal string m_TagField;
        internal System.Data.DataTable dataTable;
        /// <summary>
        /// Keyed by table name; each table made by Add gets its own empty list, so tables nest
        /// rather than share one registry.
        /// </summary>
        internal Hashtable TABLELIST = new Hashtable();
        #endregion
        #region Constructor
        internal HierarchyTable(){}
		internal HierarchyTable(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField)
		{		
			this.m_TableName = TableName;
			this.m_IdField = IdField;
			this.m_ParentIdField = ParentIdField;
			this.m_ForeignIdField = ForeignIdField;
			this.m_TextField = TextField;			
		}
		/// <summary>
		/// Keeps the caller's DataTable reference; the ref modifier would only let the constructor
		/// reassign the caller's variable, which it does not do.
		/// </summary>
		internal HierarchyTable(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField, ref System.Data.DataTable dt)
		{		
			this.m_TableName = TableName;
			this.m_IdField = IdField;
			this.m_ParentIdField = ParentIdField;
			this.m_ForeignIdField = ForeignIdField;
			this.m_TextField = TextField;
            this.dataTable = dt;			
		}
		internal HierarchyTable(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField, string ValueField, string WhereCondition, string ToolTipField, string ImageNameField, string UrlField, string TagField)																	 
		{		
			this.m_TableName = TableName;
			this.m_IdField = IdField;
			this.m_ParentIdField = ParentIdField;
			this.m_ForeignIdField = ForeignIdField;
			this.m_TextField = TextField;
			this.m_ValueField = ValueField;
			this.m_WhereCondition = WhereCondition;
			this.m_ToolTipField = ToolTipField;
			this.m_ImageNameField = ImageNameField;
			this.m_UrlField = UrlField;
			this.m_TagField = TagField;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the HierarchyTable with the specified table name.
		/// </summary>
		[Category("Hierarchy_Table")]
		[DefaultValue(null)]
		[Description("Gets the HierarchyTable with the specified table name.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public HierarchyTable this[string name]
		{
			get
			{
				// A missing name gives null rather than an exception, since Hashtable returns null
				// for unknown keys and the as cast passes it through; a null name throws.
				return this.TABLELIST[name] as HierarchyTable;
			}
		}
        /// <summary>
        /// Content of the datatable.
        /// </summary>
        [Category("Hierarchy_Table")]
        [DefaultValue(null)]
        [Description("Content of the datatable.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Data.DataTable DataTable
        {
            get { return this.dataTable; }
            set { this.dataTable = value; }
        }
		#endregion
		#region Public Methods
		public HierarchyTable Add(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField)
		{
			HierarchyTable table = new HierarchyTable(TableName, IdField, ParentIdField, ForeignIdField, TextField);
			// Hashtable.Add throws ArgumentException when TableName is already present and
			// ArgumentNullException when it is null, so names must be unique within this instance.
			this.TABLELIST.Add(TableName, table);
			return table;
		}
		/// <summary>
		/// The eleven-argument form fills the optional column names; the shorter overloads leave
		/// them null.
		/// </summary>
		public HierarchyTable Add(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField, string ValueField, string WhereCondition, string ToolTipField, string ImageNameField, string UrlField, string TagField)
		{
			HierarchyTable table = new HierarchyTable(TableName, IdField, ParentIdField, ForeignIdField, TextField, 
                                                            ValueField, WhereCondition, ToolTipField, ImageNameField, UrlField, TagField);
			this.TABLELIST.Add(TableName, table);
			return table;
		}
		/// <summary>
		/// Only this overload stores a DataTable; the others leave it null until the DataTable
		/// property is set.
		/// </summary>
		public HierarchyTable Add(string TableName, string IdField, string ParentIdField, string ForeignIdField, string TextField, ref System.Data.DataTable dt)
		{
			HierarchyTable table = new HierarchyTable(TableName, IdField, ParentIdField, ForeignIdField, TextField,ref dt);
			this.TABLELIST.Add(TableName, table);
			return table;
		}
		public void Remove(string Name)
		{
			// Removing a name that is not present does nothing.
			this.TABLELIST.Remove(Name);
		}
		public void Clear()
		{
			this.TABLELIST.Clear();
		}
		#endregion		
	}
}
