// Stand-in for the missing framework (Ixlelin.Framework*, Dot.StreamObject): only the types and
// members that the page calls. Database work is done by Mono.Data.Sqlite on a SQLite file.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Mono.Data.Sqlite;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	public class EntityObject
	{
	}
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public String TableName;
		public String ColumnName;
	}
	public class LogisticException : Exception
	{
		public String Name;
		public String Logistic;
		public String Refx;
		public LogisticException(String cName, String cLogistic, String cRefx) : base(cLogistic)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}
	public class XEventArgs
	{
		public String UDEF_CODE;
		public String Events;
		public String STATUS_CODE;
		public String Sender;
		public Dictionary<String,String> Data = new Dictionary<String,String>();
	}
}

namespace Ixlelin.Framework.Util
{
	public class Wxf
	{
	}
	public static class ZZGeneral
	{
		public static String Base64Encoder(String cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}
	/// <summary>
	/// Splits "key=value|key=value" (optionally base64-encoded first); a missing key reads "".
	/// </summary>
	public class Spliter
	{
		private String _Text;
		private Dictionary<String,String> _Values = new Dictionary<String,String>();
		public Char Separator = '|';
		public Char Separatorb = '=';
		public Boolean DecodeBase64;
		public Spliter(String cText)
		{
			_Text = cText ?? "";
		}
		public void Split()
		{
			String cText = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(_Text)) : _Text;
			foreach (String cPair in cText.Split(Separator)) {
				String[] aPair = cPair.Split(new Char[] {Separatorb}, 2);
				_Values[aPair[0]] = aPair.Length>1 ? aPair[1] : "";
			}
		}
		public String this[String cKey] {
			get {
				String cValue;
				return _Values.TryGetValue(cKey, out cValue) ? cValue : "";
			}
		}
	}
	public static class ZZTrace
	{
		public static void Debug(String cFile, String cText)
		{
			Console.Error.WriteLine(cFile+": "+cText);
		}
		public static void Error(String cFile, Exception oException)
		{
			Console.Error.WriteLine(cFile+": "+oException.GetType().Name+": "+oException.Message);
		}
	}
}

namespace Ixlelin.Framework.UI
{
	public class WebLookup
	{
	}
	public class WebOption
	{
	}
	public class ZZCaptions
	{
	}
	public class WebCellsPanel
	{
		public String VIEW_STATUS = "";
	}
	/// <summary>
	/// Panel state kept in the ASP.NET session under the panel's id; a key never set reads "".
	/// </summary>
	public class ZZPanelContexts
	{
		private HttpSessionState _Session;
		public ZZPanelContexts(HttpSessionState oSession)
		{
			_Session = oSession;
		}
		public String this[String cPanel, String cKey] {
			get {
				return (_Session[cPanel+"."+cKey] as String) ?? "";
			}
			set {
				_Session[cPanel+"."+cKey] = value;
			}
		}
		public String getVContexts(String cPanel, String cKey)
		{
			return this[cPanel, cKey];
		}
	}
}

namespace Ixlelin.Framework.Business
{
	public abstract class BaseAction
	{
		public StreamContext Trans;
		public String DbName;
		public String ZZEventArgs = "";
		public String ZZVIEW_STATUS_CODE = "";
		public virtual void OnInit(HttpContext objHttpContext) {}
		public virtual void Render(HtmlTextWriter objTextWriter) {}
		public virtual void OnRetrieve(String cDefined_Code) {}
		public virtual void OnDefault() {}
		public virtual void OnAddNew() {}
		public virtual void OnUpdate() {}
		public virtual void OnDelete() {}
		public virtual void OnUserDef(String cAction_Code, String cDefined_Code) {}
		/// <summary>
		/// Dispatches ZZEventArgs: "RETRIEVE:code", DEFAULT, ADDNEW, UPDATE, DELETE, any other
		/// "action:code" to OnUserDef; empty does nothing.
		/// </summary>
		public virtual void Process()
		{
			String[] aArgs = (ZZEventArgs ?? "").Split(new Char[] {':'}, 2);
			String cCode = aArgs.Length>1 ? aArgs[1] : "";
			switch (aArgs[0]) {
			case "": break;
			case "RETRIEVE": OnRetrieve(cCode); break;
			case "DEFAULT": OnDefault(); break;
			case "ADDNEW": OnAddNew(); break;
			case "UPDATE": OnUpdate(); break;
			case "DELETE": OnDelete(); break;
			default: OnUserDef(aArgs[0], cCode); break;
			}
		}
	}
}

namespace Dot.StreamObject
{
	/// <summary>
	/// One SQLite connection, opened from the connection string named dbName. Writeable begins a
	/// transaction, and a new one begins after each Commit; Close drops what was not committed.
	/// </summary>
	public class StreamContext
	{
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private Boolean _Writeable;
		public StreamContext(String cDbName)
		{
			_Connection = new SqliteConnection(ConfigurationManager.ConnectionStrings[cDbName].ConnectionString);
			_Connection.Open();
		}
		public Boolean Writeable {
			get {
				return _Writeable;
			}
			set {
				_Writeable = value;
				Begin();
			}
		}
		private void Begin()
		{
			if (_Writeable && _Transaction==null) _Transaction = _Connection.BeginTransaction();
		}
		public void Commit()
		{
			_Transaction.Commit();
			_Transaction = null;
			Begin();
		}
		public void RollBack()
		{
			if (_Transaction!=null) _Transaction.Rollback();
			_Transaction = null;
		}
		public void Close()
		{
			RollBack();
			_Connection.Close();
		}
		/// <summary>
		/// A command on this connection, inside the open transaction.
		/// </summary>
		public SqliteCommand Command(String cSql)
		{
			SqliteCommand oCommand = _Connection.CreateCommand();
			oCommand.CommandText = cSql;
			oCommand.Transaction = _Transaction;
			return oCommand;
		}
	}
}
