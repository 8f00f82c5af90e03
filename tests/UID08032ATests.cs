/*
 * End-to-end tests that post forms and follow links against the running page over HTTP, reading
 * results back from the returned HTML. Post, Get, Add and Lookup build the requests, and Field and
 * Errors pull an input's value and the error texts out of the markup. Each test first creates its
 * own records through ADDNEW, then asserts on what a later request renders. This means the
 * database must keep those records between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>
	/// Drives UID08032A.aspx on the host that run.sh starts, as a browser would: one client (and so
	/// one session) a test, TM_NO values of this run's own.
	/// </summary>
	public class UID08032ATests
	{
	/// <summary>
	/// The UID08032A_URL environment variable overrides the default address.
	/// </summary>
	static readonly String Url	= Environment.GetEnvironmentVariable("UID08032A_URL") ?? "http://127.0.0.1:8081/UID08032A.aspx";
	/// <summary>
	/// Ticks in hex differ between runs, so Key gives TM_NO values such as "T"+Run+"L1" that no
	/// earlier run wrote and that ADDNEW will not refuse as duplicates.
	/// </summary>
	static readonly String Run	= DateTime.UtcNow.Ticks.ToString("x");
	readonly HttpClient _Client	= new HttpClient();

	static String Key(String cName) => "T"+Run+cName;

	String Post(params String[] aPairs)
	{
		List<KeyValuePair<String,String>> aForm	= new List<KeyValuePair<String,String>>();
		// Arguments come as name, value pairs, and an odd count throws on aPairs[i+1].
		for (int i = 0; i<aPairs.Length; i += 2) aForm.Add(new KeyValuePair<String,String>(aPairs[i], aPairs[i+1]));
		// .Result blocks until the response body arrives, so every helper is synchronous.
		return _Client.PostAsync(Url, new FormUrlEncodedContent(aForm)).Result.Content.ReadAsStringAsync().Result;
	}

	String Get(String cQuery) => _Client.GetStringAsync(Url+"?"+cQuery).Result;

	String Add(String cTM_NO, String cCOMP_CODE = "", String cWH_REFX = "") => Post("ZZEventArgs", "ADDNEW", "TM_NO", cTM_NO, "COMP_CODE", cCOMP_CODE, "WH_REFX", cWH_REFX);

	String Lookup(String cText, String cColumn = "") => Post("ZZEventArgs", "RETRIEVE:LOOKUP", "ZZLookup", cText, "ZZWebOption", cColumn);

	/// <summary>
	/// Takes the first input whose name attribute matches, hidden ones included, and HTML-decodes
	/// its value. With no match it returns "".
	/// </summary>
	static String Field(String cHtml, String cName) => HttpUtility.HtmlDecode(Regex.Match(cHtml, "name=\""+cName+"\" value=\"([^\"]*)\"").Groups[1].Value);

	/// <summary>
	/// Error texts are joined with "|", giving "" when the page shows none.
	/// </summary>
	static String Errors(String cHtml) => String.Join("|", Regex.Matches(cHtml, "class=\"error\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));

	[Fact]
	public void OpenShowsEmptyForm()
	{
		String cHtml	= Get("");
		Assert.Contains("action=\"UID08032A.aspx\"", cHtml);
		Assert.Equal("", Field(cHtml, "TM_NO"));
		Assert.Equal("", Errors(cHtml));
	}

	[Fact]
	public void LookupByChosenColumn()
	{
		Add(Key("L1"), Key("C"));
		Assert.Equal(Key("L1"), Field(Lookup(Key("C"), "COMP_CODE"), "TM_NO"));
	}

	[Fact]
	public void LookupByAnyColumn()
	{
		Add(Key("L2"), "", Key("W"));
		Assert.Equal(Key("L2"), Field(Lookup(Key("W"), "ZZLOOKUP_ANY_COLUMN"), "TM_NO"));
	}

	[Fact]
	public void ActiveTabAfterLookupWithNoColumnReloadsRecordTextAndColumn()
	{
		// Lookup with no column posts an empty ZZWebOption. The ACTIVETAB reload is then expected
		// to bring back the record, the lookup text and TM_NO as the chosen column.
		Add(Key("L3"), "C3");
		Assert.Equal("C3", Field(Lookup(Key("L3")), "COMP_CODE"));
		String cHtml	= Get("ZZEventArgs=RETRIEVE:ACTIVETAB");
		Assert.Equal("C3", Field(cHtml, "COMP_CODE"));
		Assert.Equal(Key("L3"), Field(cHtml, "ZZLookup"));
		Assert.Contains("<option selected>TM_NO</option>", cHtml);
	}

	[Fact]
	public void PickupLinkOpensRecord()
	{
		String cHref	= Regex.Match(Add(Key("P1"), "CP"), "id=\"pickup\" href=\"UID08032A.aspx\\?([^\"]*)\"").Groups[1].Value;
		// A fresh instance has its own HttpClient and so its own session, so the link's query
		// alone must reopen the record.
		Assert.Equal("CP", Field(new UID08032ATests().Get(HttpUtility.HtmlDecode(cHref)), "COMP_CODE"));
		Assert.Contains("FormatException", Errors(Get("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=abc")));
	}

	[Fact]
	public void NextShowsFollowingRecord()
	{
		Add(Key("N1"));
		Add(Key("N2"));
		// Both keys share this run's prefix and differ only in the last character, so in TM_NO
		// order N2 follows N1.
		Assert.Equal(Key("N2"), Field(Post("ZZEventArgs", "RETRIEVE:NEXT", "TM_NO", Key("N1")), "TM_NO"));
	}

	[Fact]
	public void DefaultDatesToday()
	{
		String cHtml	= Post("ZZEventArgs", "DEFAULT", "TM_NO", "X");
		Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Field(cHtml, "TRANS_DATE"));
		// Default builds a new entity, so the posted TM_NO "X" does not come back.
		Assert.Equal("", Field(cHtml, "TM_NO"));
	}

	[Fact]
	public void AddNewStoresEveryField()
	{
		// "a&b" checks that the value survives HTML encoding in Render and decoding in Field.
		Assert.Equal("", Errors(Post("ZZEventArgs", "ADDNEW", "TM_NO", Key("A1"), "TRANS_DATE", "2026-03-04", "TM_ODTP_RMKS", "a&b")));
		String cHtml	= Lookup(Key("A1"));
		Assert.Equal("2026-03-04", Field(cHtml, "TRANS_DATE"));
		Assert.Equal("a&b", Field(cHtml, "TM_ODTP_RMKS"));
	}

	[Fact]
	public void UpdateWritesRecord()
	{
		Add(Key("U1"), "OLD");
		Assert.Equal("", Errors(Post("ZZEventArgs", "UPDATE", "TM_NO", Key("U1"), "COMP_CODE", "NEW")));
		Assert.Equal("NEW", Field(Lookup(Key("U1")), "COMP_CODE"));
	}

	[Fact]
	public void DeleteShowsNextRecord()
	{
		Add(Key("D1"));
		Add(Key("D2"));
		Assert.Equal(Key("D2"), Field(Post("ZZEventArgs", "DELETE", "TM_NO", Key("D1")), "TM_NO"));
		Assert.Contains("No record found", Errors(Lookup(Key("D1"))));
	}

	[Fact]
	public void UserDefinedEventShowsItsStatusAndStage()
	{
		// ZZEventStatus and ZZEventStage in the query override the hidden fields for this request.
		String cHtml	= Get("ZZEventArgs=CHECK:X&ZZEventStatus=S2&ZZEventStage=2");
		Assert.Contains("<span id=\"status\">S2</span>", cHtml);
		Assert.Contains("<span id=\"stage\">2</span>", cHtml);
		Assert.Equal("S2", Field(Post("ZZVIEW_STATUS_CODE", "S2", "ZZEventArgs", "DEFAULT"), "ZZVIEW_STATUS_CODE"));
	}

	[Fact]
	public void RefusedWritesShowErrorAndChangeNothing()
	{
		Add(Key("E1"), "KEEP");
		// The empty TM_NO is refused before any SQL runs. The repeated key is refused because
		// INSERT OR IGNORE changes no row. E2 was never added, so both UPDATE and DELETE find
		// nothing.
		Assert.Contains("TM_NO is required", Errors(Add("", "X")));
		Assert.Contains("TM_NO already exists", Errors(Add(Key("E1"), "CHANGED")));
		Assert.Contains("No such record", Errors(Post("ZZEventArgs", "UPDATE", "TM_NO", Key("E2"), "COMP_CODE", "X")));
		Assert.Contains("No such record", Errors(Post("ZZEventArgs", "DELETE", "TM_NO", Key("E2"))));
		// The refused ADDNEW with CHANGED left the stored COMP_CODE as KEEP.
		Assert.Equal("KEEP", Field(Lookup(Key("E1")), "COMP_CODE"));
		Assert.Contains("No record found", Errors(Lookup(Key("E2"))));
	}

	[Fact]
	public void LookupRefusesUnmappedColumn()
	{
		// This column text is no key of the model's mapped columns, so the lookup is refused and
		// the form stays empty.
		String cHtml	= Lookup(Key("E1"), "TM_NO=TM_NO OR 1");
		Assert.Contains("Column is not mapped", Errors(cHtml));
		Assert.Equal("", Field(cHtml, "TM_NO"));
	}
	}
}
