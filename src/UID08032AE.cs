/*
 * Holds one TMRHDTM record as a data object. Ten properties carry an AttributeMapping to a TMRHDTM
 * column; the rest carry status, activity, security and audit values with no mapping. String
 * fields start as "" rather than null, DATA_STATUS_CODE starts as "Unproven", and USECURITY_RIGHT
 * starts at 50. UID08032AUI reads DATA_STATUS_CODE and Exceptions on entities returned by its
 * model to decide whether to commit and show them. PK_DATA rebuilds a key string from TM_NO on
 * every read.
 */
using System.Collections.Generic;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Ixlelin.Framework;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID08032AE : EntityObject
	{
	/// <summary>
	/// Ties this property to column TM_NO of TMRHDTM; it is the value PK_DATA builds its key from,
	/// and the one PICKUP and ACTIVETAB set before a retrieve.
	/// </summary>
	[AttributeMapping(TableName="TMRHDTM",ColumnName="TM_NO")]
	public string TM_NO {
		get {
		return _TM_NO;
		}
		set {
		_TM_NO	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="COMP_CODE")]
	public string COMP_CODE {
		get {
		return _COMP_CODE;
		}
		set {
		_COMP_CODE	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="ODTP_STATUS")]
	public string ODTP_STATUS {
		get {
		return _ODTP_STATUS;
		}
		set {
		_ODTP_STATUS	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="ODTP_CODE")]
	public string ODTP_CODE {
		get {
		return _ODTP_CODE;
		}
		set {
		_ODTP_CODE	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="TRANS_CODE")]
	public string TRANS_CODE {
		get {
		return _TRANS_CODE;
		}
		set {
		_TRANS_CODE	= value;
		}
	}
		/// <summary>
		/// Declared apart from the other backing fields; as a DateTime it starts as
		/// DateTime.MinValue, not "".
		/// </summary>
		private DateTime _TRANS_DATE;
	[AttributeMapping(TableName="TMRHDTM",ColumnName="TRANS_DATE")]
	public DateTime TRANS_DATE {
		get {
		return _TRANS_DATE;
		}
		set {
		_TRANS_DATE	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="WH_CODE")]
	public string WH_CODE {
		get {
		return _WH_CODE;
		}
		set {
		_WH_CODE	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="WH_REFX")]
	public string WH_REFX {
		get {
		return _WH_REFX;
		}
		set {
		_WH_REFX	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="REFX_NO")]
	public string REFX_NO {
		get {
		return _REFX_NO;
		}
		set {
		_REFX_NO	= value;
		}
	}
	[AttributeMapping(TableName="TMRHDTM",ColumnName="TM_ODTP_RMKS")]
	public string TM_ODTP_RMKS {
		get {
		return _TM_ODTP_RMKS;
		}
		set {
		_TM_ODTP_RMKS	= value;
		}
	}
		/// <summary>
		/// Mapped string fields start as "", so a new entity reads as empty text rather than null.
		/// </summary>
		private string _TM_NO = "";
		private string _COMP_CODE = "";
		private string _ODTP_STATUS = "";
		private string _ODTP_CODE = "";
		private string _TRANS_CODE = "";
		private string _WH_CODE = "";
		private string _WH_REFX = "";
		private string _REFX_NO = "";
		private string _TM_ODTP_RMKS = "";
		/// <summary>
		/// Public field; the action treats an empty list as success and only then commits and shows
		/// the entity.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven"; the action accepts a retrieved entity into the view only when the
		/// model returns "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		private string _ATVT_CODE = "";
		private string _P_DATA = "";
		/// <summary>
		/// Each entity gets its own Wxf instance unless the setter replaces it.
		/// </summary>
		private Wxf	_Wxf		= new Wxf();
	public string DATA_STATUS_CODE {
		get {
		return _DATA_STATUS_CODE;
		}
		set {
		_DATA_STATUS_CODE	= value;
		}
	}
	public string DATA_ATVT_CODE {
		get {
		return _DATA_ATVT_CODE;
		}
		set {
		_DATA_ATVT_CODE	= value;
		}
	}
	public string ATVT_CODE {
		get {
		return _ATVT_CODE;
		}
		set {
		_ATVT_CODE	= value;
		}
	}
	public string P_DATA {
		get {
		return _P_DATA;
		}
		set {
		_P_DATA	= value;
		}
	}
	public Wxf Wxf {
		get {
		return _Wxf;
		}
		set {
		_Wxf	= value;
		}
	}
		/// <summary>
		/// Computed on each read, with no setter.
		/// </summary>
		public String PK_DATA
		{
		get	{
		// For TM_NO "A1" the text is "TM_NO=A1" before it goes to ZZGeneral.Base64Encoder.
		String pk_Data		= "TM_NO="+TM_NO;
		return ZZGeneral.Base64Encoder(pk_Data);
		}	
		}
		/// <summary>
		/// The security codes and UZ fields have no mapping attribute, unlike the TMRHDTM
		/// properties above.
		/// </summary>
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		/// <summary>
		/// Defaults to 50 unless set.
		/// </summary>
		private int _USECURITY_RIGHT = 50;
		private string _UZADD_DATE = "";
		private string _UZADD_USER = "";
		private string _UZCHG_DATE = "";
		private string _UZCHG_USER = "";
	public string USECURITY_CODE1 {
		get {
		return _USECURITY_CODE1;
		}
		set {
		_USECURITY_CODE1	= value;
		}
	}
	public string USECURITY_CODE2 {
		get {
		return _USECURITY_CODE2;
		}
		set {
		_USECURITY_CODE2	= value;
		}
	}
	public string USECURITY_CODE3 {
		get {
		return _USECURITY_CODE3;
		}
		set {
		_USECURITY_CODE3	= value;
		}
	}
	public string USECURITY_CODE4 {
		get {
		return _USECURITY_CODE4;
		}
		set {
		_USECURITY_CODE4	= value;
		}
	}
	public string USECURITY_CODE5 {
		get {
		return _USECURITY_CODE5;
		}
		set {
		_USECURITY_CODE5	= value;
		}
	}
	public string USECURITY_CODE6 {
		get {
		return _USECURITY_CODE6;
		}
		set {
		_USECURITY_CODE6	= value;
		}
	}
	public int USECURITY_RIGHT {
		get {
		return _USECURITY_RIGHT;
		}
		set {
		_USECURITY_RIGHT	= value;
		}
	}
	public string UZADD_DATE {
		get {
		return _UZADD_DATE;
		}
		set {
		_UZADD_DATE	= value;
		}
	}
	public string UZADD_USER {
		get {
		return _UZADD_USER;
		}
		set {
		_UZADD_USER	= value;
		}
	}
	public string UZCHG_DATE {
		get {
		return _UZCHG_DATE;
		}
		set {
		_UZCHG_DATE	= value;
		}
	}
	public string UZCHG_USER {
		get {
		return _UZCHG_USER;
		}
		set {
		_UZCHG_USER	= value;
		}
	}
	}
}
