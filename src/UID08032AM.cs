using System;
using System.Collections.Generic;
using System.Reflection;
using Mono.Data.Sqlite;
using Dot.StreamObject;
using Ixlelin.Framework;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Model of page UID08032A. All SQL runs on TMRHDTM through Trans, so the controller's Commit,
	/// RollBack and Close decide what lasts. Every failure is a LogisticException added to the
	/// returned entity's Exceptions.
	/// </summary>
	public class UID08032AM
	{
	public StreamContext	Trans;
	public String		ZZLiveBlock	= "";
	public String		ZZLOGON_ID	= "";
	private Dictionary<String,PropertyInfo>	_Columns	= new Dictionary<String,PropertyInfo>();
	/// <summary>
	/// Collects the columns that AttributeMapping maps on UID08032AE, in their order.
	/// </summary>
	public void Initialize()
	{
	foreach (PropertyInfo p in typeof(UID08032AE).GetProperties()) {
	AttributeMapping oMapping	= (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
	if (oMapping!=null) _Columns[oMapping.ColumnName]	= p;
	}
	}
	/// <summary>
	/// LOOKUP: the first record, in TM_NO order, whose chosen column (or any column of the list)
	/// holds LOOKUP_DATA. NEXT: the first record after the entity's TM_NO. Other codes: the
	/// entity's TM_NO. A found record comes back "Verified"; nothing found leaves the entity as it was.
	/// </summary>
	public UID08032AE Retrieves(XEventArgs e, UID08032AE i_Entity)
	{
	String cWhere	= "TM_NO=@LOOKUP_DATA";
	String cValue	= i_Entity.TM_NO;
	if (e.UDEF_CODE=="LOOKUP") {
		cValue	= e.Data["LOOKUP_DATA"];
		cWhere	= "0";
		foreach (String cName in e.Data["LOOKUP_COLUMN_NAME"].Split(new Char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
		String cColumn	= cName.StartsWith("TMRHDTM.") ? cName.Substring(8) : cName;
		if (!_Columns.ContainsKey(cColumn)) return Refuse(i_Entity, "LOOKUP_COLUMN_NAME", "Column is not mapped on UID08032AE", cName);
		cWhere	+= " OR "+cColumn+"=@LOOKUP_DATA";
		}
	} else if (e.UDEF_CODE=="NEXT") {
		cWhere	= "TM_NO>@LOOKUP_DATA";
	}
	using (SqliteCommand oCommand = Trans.Command("SELECT "+String.Join(",", _Columns.Keys)+" FROM TMRHDTM WHERE "+cWhere+" ORDER BY TM_NO LIMIT 1")) {
	oCommand.Parameters.AddWithValue("@LOOKUP_DATA", cValue);
	using (SqliteDataReader oReader = oCommand.ExecuteReader()) {
	if (!oReader.Read()) return Refuse(i_Entity, e.UDEF_CODE, "No record found", cValue);
	UID08032AE o_Entity	= new UID08032AE();
	foreach (KeyValuePair<String,PropertyInfo> c in _Columns) {
	Object oValue	= oReader[c.Key];
	if (oValue!=DBNull.Value) c.Value.SetValue(o_Entity, Convert.ChangeType(oValue, c.Value.PropertyType), null);
	}
	o_Entity.DATA_STATUS_CODE	= "Verified";
	return o_Entity;
	}
	}
	}
	/// <summary>
	/// A new record to fill in, dated today. Nothing is written.
	/// </summary>
	public UID08032AE Default(UID08032AE i_Entity)
	{
	UID08032AE o_Entity	= new UID08032AE();
	o_Entity.TRANS_DATE	= DateTime.Today;
	return o_Entity;
	}
	public UID08032AE AddNew(UID08032AE i_Entity)
	{
	if (i_Entity.TM_NO=="") return Refuse(i_Entity, "TM_NO", "TM_NO is required", "");
	String cNames	= String.Join(",", _Columns.Keys);
	if (Execute("INSERT OR IGNORE INTO TMRHDTM ("+cNames+") VALUES (@"+cNames.Replace(",", ",@")+")", i_Entity)==0)
		return Refuse(i_Entity, "TM_NO", "TM_NO already exists", i_Entity.TM_NO);
	i_Entity.UZADD_USER	= ZZLOGON_ID;
	i_Entity.UZADD_DATE	= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	return i_Entity;
	}
	public UID08032AE Update(UID08032AE i_Entity)
	{
	List<String> aSet	= new List<String>();
	foreach (String cColumn in _Columns.Keys) aSet.Add(cColumn+"=@"+cColumn);
	if (i_Entity.TM_NO=="" || Execute("UPDATE TMRHDTM SET "+String.Join(",", aSet)+" WHERE TM_NO=@TM_NO", i_Entity)==0)
		return Refuse(i_Entity, "TM_NO", "No such record", i_Entity.TM_NO);
	i_Entity.UZCHG_USER	= ZZLOGON_ID;
	i_Entity.UZCHG_DATE	= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	return i_Entity;
	}
	public UID08032AE Delete(UID08032AE i_Entity)
	{
	if (Execute("DELETE FROM TMRHDTM WHERE TM_NO=@TM_NO", i_Entity)==0)
		return Refuse(i_Entity, "TM_NO", "No such record", i_Entity.TM_NO);
	return i_Entity;
	}
	/// <summary>
	/// This page defines no action of its own: the entity comes back as it is.
	/// </summary>
	public UID08032AE UserDefine(XEventArgs e, UID08032AE i_Entity)
	{
	return i_Entity;
	}
	/// <summary>
	/// Runs cSql with every mapped column of the entity as a parameter of the column's name.
	/// </summary>
	private int Execute(String cSql, UID08032AE i_Entity)
	{
	using (SqliteCommand oCommand = Trans.Command(cSql)) {
	foreach (KeyValuePair<String,PropertyInfo> c in _Columns) oCommand.Parameters.AddWithValue("@"+c.Key, c.Value.GetValue(i_Entity, null));
	return oCommand.ExecuteNonQuery();
	}
	}
	private UID08032AE Refuse(UID08032AE i_Entity, String cName, String cLogistic, String cRefx)
	{
	i_Entity.Exceptions.Add(new LogisticException(cName, cLogistic, cRefx));
	return i_Entity;
	}
	}
}
