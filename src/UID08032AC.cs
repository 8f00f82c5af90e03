using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// The handler the host calls for UID08032A.aspx: one UID08032AUI a request, run through
	/// OnInit, Process and Render over the response.
	/// </summary>
	public class UID08032AC : IHttpHandler, IRequiresSessionState
	{
	public bool IsReusable {
		get {
		return false;
		}
	}
	public void ProcessRequest(HttpContext objHttpContext)
	{
	UID08032AUI	_UID08032AUI	= new UID08032AUI();
	_UID08032AUI.OnInit(objHttpContext);
	_UID08032AUI.Process();
	objHttpContext.Response.ContentType	= "text/html";
	_UID08032AUI.Render(new HtmlTextWriter(objHttpContext.Response.Output));
	}
	}
}
