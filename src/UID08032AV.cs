/*
 * Turns one request into the page's state and back into HTML. OnInit reads the ZZ control values,
 * logon name, database name and a session-backed panel store. setValue copies each mapped request
 * field onto Entity. Render writes the lookup bar, one input per mapped field, the action buttons,
 * hidden status and stage fields, the links and every LogisticException in Exceptions. Inputs are
 * named after the properties, so what Render writes is what setValue reads on the next post.
 * getValue keeps TM_NO, stage and status in the session between requests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// View of page UID08032A: takes the ZZ values and the entity's fields from the request, keeps
	/// the panel state in the session and writes the page.
	/// </summary>
	public class UID08032AV
	{
	public UID08032AE		Entity		= new UID08032AE();
	public List<LogisticException>	Exceptions	= new List<LogisticException>();
	public String	ZZLookup;
	public String	ZZWebOption;
	public String	ZZEventOpts;
	public String	ZZEventStatus;
	public String	ZZEventStage;
	public String	ZZVIEW_STATUS_CODE;
	public String	ZZVIEW_STAGEU_CODE;
	public String	ZZLiveBlock;
	public String	ZZEventArgs;
	public String	DbName;
	public String	ZZLOGON_ID;
	public ZZPanelContexts	ZZPanels;
	private HttpRequest	_Request;
	/// <summary>
	/// Status and stage come back in the form's hidden fields; a request may carry new ones in
	/// ZZEventStatus and ZZEventStage.
	/// </summary>
	public void OnInit(HttpContext objHttpContext)
	{
	_Request		= objHttpContext.Request;
	ZZLookup		= Value("ZZLookup");
	ZZWebOption		= Value("ZZWebOption");
	ZZEventOpts		= Value("ZZEventOpts");
	ZZLiveBlock		= Value("ZZLiveBlock");
	ZZEventArgs		= Value("ZZEventArgs");
	ZZVIEW_STATUS_CODE	= Value("ZZVIEW_STATUS_CODE");
	ZZVIEW_STAGEU_CODE	= Value("ZZVIEW_STAGEU_CODE");
	// An explicit ZZEventStatus in the request wins. Without it, the status posted back in the
	// hidden field is kept, and with neither it is "".
	ZZEventStatus		= _Request["ZZEventStatus"] ?? ZZVIEW_STATUS_CODE;
	ZZEventStage		= _Request["ZZEventStage"] ?? ZZVIEW_STAGEU_CODE;
	DbName			= WebConfigurationManager.AppSettings["DbName"];
	// With no user object on the context, the logon id is "".
	ZZLOGON_ID		= objHttpContext.User==null ? "" : objHttpContext.User.Identity.Name;
	ZZPanels		= new ZZPanelContexts(objHttpContext.Session);
	}
	private String Value(String cName)
	{
	// A missing field reads "" instead of null, so later comparisons need no null checks.
	return _Request[cName] ?? "";
	}
	private static IEnumerable<PropertyInfo> Mapped()
	{
	// Only properties carrying AttributeMapping form the page. Render and setValue both walk this
	// same sequence.
	foreach (PropertyInfo p in typeof(UID08032AE).GetProperties())
	if (Attribute.IsDefined(p, typeof(AttributeMapping))) yield return p;
	}
	public void setValue()
	{
	foreach (PropertyInfo p in Mapped()) {
	String cValue	= Value(p.Name);
	// Every mapped property that is not a DateTime takes the raw text. An empty date is skipped,
	// leaving a new entity's DateTime.MinValue. Other text goes through DateTime.Parse with the
	// invariant culture, so "2026-03-04" gives 4 March 2026, and unparseable text throws
	// FormatException.
	if (p.PropertyType!=typeof(DateTime)) p.SetValue(Entity, cValue, null);
	else if (cValue!="") p.SetValue(Entity, DateTime.Parse(cValue, CultureInfo.InvariantCulture), null);
	}
	}
	/// <summary>
	/// Saves what ACTIVETAB reads back under this panel's id.
	/// </summary>
	public void getValue()
	{
	// Each value is stored in the session under a key joined with a dot, such as
	// "UID08032A.XTM_NO".
	ZZPanels["UID08032A","XTM_NO"]		= Entity.TM_NO;
	ZZPanels["UID08032A","stage"]		= ZZVIEW_STAGEU_CODE;
	ZZPanels["UID08032A","view_status"]	= ZZVIEW_STATUS_CODE;
	}
	private static String E(Object oValue)
	{
	// Convert.ToString turns null into "", so an unset field renders an empty value.
	return HttpUtility.HtmlEncode(Convert.ToString(oValue));
	}
	private static String Button(String cEventArgs, String cCaption)
	{
	// Each button submits its value as ZZEventArgs, which Process splits at the first colon; for
	// example, "RETRIEVE:NEXT" calls OnRetrieve with "NEXT".
	return "<button name=\"ZZEventArgs\" value=\""+cEventArgs+"\">"+cCaption+"</button> ";
	}
	public void Render(HtmlTextWriter objTextWriter)
	{
	objTextWriter.Write("<!DOCTYPE html><html><head><title>UID08032A</title></head><body><form method=\"post\" action=\"UID08032A.aspx\">");
	objTextWriter.Write("<p><input name=\"ZZLookup\" value=\"{0}\"> <select name=\"ZZWebOption\">", E(ZZLookup));
	// The leading comma makes the first option empty, and that option is the one selected when no
	// column was posted.
	foreach (String cOption in ",TM_NO,COMP_CODE,ODTP_STATUS,ODTP_CODE,TRANS_CODE,WH_CODE,WH_REFX,REFX_NO,TM_ODTP_RMKS,ZZLOOKUP_ANY_COLUMN".Split(','))
	objTextWriter.Write("<option{0}>{1}</option>", cOption==ZZWebOption ? " selected" : "", cOption);
	objTextWriter.Write("</select> "+Button("RETRIEVE:LOOKUP", "Lookup")+"</p>");
	foreach (PropertyInfo p in Mapped()) {
	Object oValue	= p.GetValue(Entity, null);
	// MinValue shows as empty and any other date as yyyy-MM-dd, the text that setValue parses
	// back.
	if (oValue is DateTime) oValue = (DateTime)oValue==DateTime.MinValue ? "" : ((DateTime)oValue).ToString("yyyy-MM-dd");
	objTextWriter.Write("<p><label>{0} <input name=\"{0}\" value=\"{1}\"></label></p>", p.Name, E(oValue));
	}
	objTextWriter.Write("<p>"+Button("RETRIEVE:NEXT", "Next")+Button("DEFAULT", "Default")+Button("ADDNEW", "Add new")+Button("UPDATE", "Update")+Button("DELETE", "Delete")+"</p>");
	// These hidden fields carry status and stage to the next post, where OnInit reads them.
	objTextWriter.Write("<input type=\"hidden\" name=\"ZZVIEW_STATUS_CODE\" value=\"{0}\"><input type=\"hidden\" name=\"ZZVIEW_STAGEU_CODE\" value=\"{1}\">", E(ZZVIEW_STATUS_CODE), E(ZZVIEW_STAGEU_CODE));
	objTextWriter.Write("<p>Status <span id=\"status\">{0}</span> Stage <span id=\"stage\">{1}</span></p></form>", E(ZZVIEW_STATUS_CODE), E(ZZVIEW_STAGEU_CODE));
	// PK_DATA is URL-encoded into the query, and the TM_NO link text is HTML-encoded.
	objTextWriter.Write("<p><a id=\"pickup\" href=\"UID08032A.aspx?ZZEventArgs=RETRIEVE:PICKUP&amp;ZZEventOpts={0}\">{1}</a> ", HttpUtility.UrlEncode(Entity.PK_DATA), E(Entity.TM_NO));
	objTextWriter.Write("<a id=\"activetab\" href=\"UID08032A.aspx?ZZEventArgs=RETRIEVE:ACTIVETAB\">Reload tab</a></p>");
	foreach (LogisticException oException in Exceptions)
	objTextWriter.Write("<p class=\"error\">{0}: {1} ({2})</p>", E(oException.Name), E(oException.Logistic), E(oException.Refx));
	objTextWriter.Write("</body></html>");
	}
	}
}
