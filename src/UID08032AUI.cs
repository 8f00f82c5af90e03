/*
 * Handles one page's events for TMRHDTM records. Process opens a writable StreamContext on DbName,
 * which OnInit takes from the view, hands it and the view's ZZLiveBlock to the UID08032AM model,
 * then calls base.Process. Each handler passes the view's entity to the model. When the returned
 * entity has no exceptions, or for a retrieve a "Verified" status, it becomes the view's entity
 * and the event status and stage are copied into the view. Every handler ends by copying the
 * returned exceptions to the view. Any exception in Process rolls the transaction back, and the
 * context is closed in finally.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
namespace Ixlelin.UserPanel
{
	public class UID08032AUI : BaseAction
	{
	/// <summary>
	/// Shared by OnRetrieve and OnUserDef; values set here stay on this instance across calls.
	/// </summary>
	private XEventArgs				_XEventArgs	= new XEventArgs();
	private UID08032AM				_UID08032AM	= new UID08032AM();
	private WebLookup				objWebLookup	= new WebLookup();
	private WebOption				objWebOption	= new WebOption();
	private WebCellsPanel			oWebWxfPanel	= new WebCellsPanel();
	private ZZCaptions				_Captions		= new ZZCaptions();
	private	UID08032AV		_UID08032AV	= new UID08032AV();
	private	const String			ZFILE_NAME	= "UID08032AC";
	private const String IXLELIN_EDITION="MIN";
	public UID08032AUI()
	{
	}
	/// <summary>
	/// Chooses the search input by cDefined_Code. LOOKUP sets lookup data and column, PICKUP takes
	/// TM_NO from ZZEventOpts, and ACTIVETAB restores saved panel state. Any other code, such as
	/// "NEXT" from OnDelete, passes the view's entity unchanged.
	/// </summary>
	public override void OnRetrieve(String cDefined_Code)
	{
	_XEventArgs.UDEF_CODE		= cDefined_Code;
	UID08032AE i_Entity		= _UID08032AV.Entity;
	if (cDefined_Code=="LOOKUP") 	{
		if (_UID08032AV.ZZWebOption!="") {
			// A named column searches that column only; ZZLOOKUP_ANY_COLUMN sends every mapped
			// column instead.
			if (_UID08032AV.ZZWebOption!="ZZLOOKUP_ANY_COLUMN") {
			_XEventArgs.Data["LOOKUP_DATA"]		= _UID08032AV.ZZLookup;
			_XEventArgs.Data["LOOKUP_COLUMN_NAME"]	= _UID08032AV.ZZWebOption;
			_UID08032AV.ZZPanels["UID08032A","lookup"]	= _UID08032AV.ZZLookup;
			_UID08032AV.ZZPanels["UID08032A","column"]	= _UID08032AV.ZZWebOption;
			} else {
			// Each name is prefixed with ';', so the list reads
			// ";TMRHDTM.TM_NO;TMRHDTM.COMP_CODE;..." with a leading separator. The panel stores
			// the marker, not this list, so the list is rebuilt on each LOOKUP.
			String _cSql				= "";
			_cSql	+=	";TMRHDTM.TM_NO";
			_cSql	+=	";TMRHDTM.COMP_CODE";
			_cSql	+=	";TMRHDTM.ODTP_STATUS";
			_cSql	+=	";TMRHDTM.ODTP_CODE";
			_cSql	+=	";TMRHDTM.TRANS_CODE";
			_cSql	+=	";TMRHDTM.WH_CODE";
			_cSql	+=	";TMRHDTM.WH_REFX";
			_cSql	+=	";TMRHDTM.REFX_NO";
			_cSql	+=	";TMRHDTM.TM_ODTP_RMKS";
			_XEventArgs.Data["LOOKUP_DATA"]		= _UID08032AV.ZZLookup;
			_XEventArgs.Data["LOOKUP_COLUMN_NAME"]	= _cSql;
			_UID08032AV.ZZPanels["UID08032A","lookup"]	= _UID08032AV.ZZLookup;
			_UID08032AV.ZZPanels["UID08032A","column"]	= "ZZLOOKUP_ANY_COLUMN";
			} 
		} else {
		// An empty ZZWebOption falls back to searching TM_NO.
		_XEventArgs.Data["LOOKUP_DATA"]		= _UID08032AV.ZZLookup;
		_XEventArgs.Data["LOOKUP_COLUMN_NAME"]	= "TM_NO";
		_UID08032AV.ZZPanels["UID08032A","lookup"]	= _UID08032AV.ZZLookup;
		// The column searched, TM_NO, is stored, so ACTIVETAB shows it chosen again.
		_UID08032AV.ZZPanels["UID08032A","column"]	= "TM_NO";		
		}		
	} else if (cDefined_Code=="PICKUP")	{
	// ZZEventOpts is split into pairs on '|' and '=' with Base64 decoding on; only the TM_NO
	// entry, the key name PK_DATA writes, is used.
	Spliter vZZBHVR 			= new Spliter(_UID08032AV.ZZEventOpts);
	vZZBHVR.Separator				= '|';
	vZZBHVR.Separatorb			= '=';
	vZZBHVR.DecodeBase64			= true;
	vZZBHVR.Split();
	i_Entity.TM_NO		= vZZBHVR["TM_NO"];					
	} else if (cDefined_Code=="ACTIVETAB") {
	// Restores lookup, column, stage, view status and TM_NO saved under "UID08032A"; of these,
	// only lookup and column are written in this file.
	_UID08032AV.ZZLookup		= _UID08032AV.ZZPanels["UID08032A","lookup"];	
	_UID08032AV.ZZWebOption		= _UID08032AV.ZZPanels["UID08032A","column"];	
	_UID08032AV.ZZEventStage	= _UID08032AV.ZZPanels["UID08032A","stage"];	
	oWebWxfPanel.VIEW_STATUS 	= _UID08032AV.ZZPanels.getVContexts("UID08032A","view_status");
	i_Entity.TM_NO		= _UID08032AV.ZZPanels["UID08032A","XTM_NO"];
	}	
	ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
	UID08032AE 		o_Entity 	= _UID08032AM.Retrieves(_XEventArgs,i_Entity);	
	ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 "+o_Entity.DATA_STATUS_CODE);
	foreach (LogisticException _Exception in o_Entity.Exceptions) {
	ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions "+_Exception.Name+" - "+_Exception.Logistic+" - "+_Exception.Refx);
	}
	ZZTrace.Debug(ZFILE_NAME,"...123456...Count "+o_Entity.Exceptions.Count);
	ZZTrace.Debug(ZFILE_NAME,o_Entity.TM_NO);
	// A status other than "Verified" leaves the view's entity as it was, whatever the code, yet
	// the exceptions are still shown.
	if (cDefined_Code=="LOOKUP") {
	if (o_Entity.DATA_STATUS_CODE=="Verified") {
	_UID08032AV.Entity  	= o_Entity;
	_UID08032AV.ZZVIEW_STATUS_CODE						= _UID08032AV.ZZEventStatus;
	_UID08032AV.ZZVIEW_STAGEU_CODE						= _UID08032AV.ZZEventStage;
	} 
	} else if (o_Entity.DATA_STATUS_CODE=="Verified")	{
	_UID08032AV.Entity		= o_Entity;
	_UID08032AV.ZZVIEW_STATUS_CODE						= _UID08032AV.ZZEventStatus;
	_UID08032AV.ZZVIEW_STAGEU_CODE						= _UID08032AV.ZZEventStage;
	} 
	_UID08032AV.Exceptions	= o_Entity.Exceptions;
	}
	/// <summary>
	/// Commits only when the model reports no exceptions; otherwise the entity on screen stays as
	/// entered.
	/// </summary>
	public override void OnDefault()
	{
		UID08032AE	o_Entity	= _UID08032AM.Default(_UID08032AV.Entity);
		if (o_Entity.Exceptions.Count==0)	{
		// Commit runs before the view takes the new entity, so the view shows only saved data.
		Trans.Commit();
		_UID08032AV.Entity		= o_Entity;			
		_UID08032AV.ZZVIEW_STATUS_CODE= _UID08032AV.ZZEventStatus;
		_UID08032AV.ZZVIEW_STAGEU_CODE= _UID08032AV.ZZEventStage;
		}			
		_UID08032AV.Exceptions	= o_Entity.Exceptions;
	}
	/// <summary>
	/// Same commit rule as OnDefault, with the outcome written to the trace.
	/// </summary>
	public override void OnUpdate()
	{
		UID08032AE	o_Entity	= _UID08032AM.Update(_UID08032AV.Entity);
		ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 "+o_Entity.DATA_STATUS_CODE);
		foreach (LogisticException _Exception in o_Entity.Exceptions)	{
		ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions "+_Exception.Name+" - "+_Exception.Logistic+" - "+_Exception.Refx);
		}
		ZZTrace.Debug(ZFILE_NAME,"...123456...Count "+o_Entity.Exceptions.Count);
		if (o_Entity.Exceptions.Count==0)	{
		Trans.Commit();
		_UID08032AV.Entity      	= o_Entity;						
		_UID08032AV.ZZVIEW_STATUS_CODE	= _UID08032AV.ZZEventStatus;
		_UID08032AV.ZZVIEW_STAGEU_CODE	= _UID08032AV.ZZEventStage;
		}
		_UID08032AV.Exceptions	= o_Entity.Exceptions;
	}
	/// <summary>
	/// Same commit rule as OnUpdate, for a new record.
	/// </summary>
	public override void OnAddNew()
	{
		UID08032AE o_Entity = _UID08032AM.AddNew(_UID08032AV.Entity);
		ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 "+o_Entity.DATA_STATUS_CODE);
		foreach (LogisticException _Exception in o_Entity.Exceptions)	{
		ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions "+_Exception.Name+" - "+_Exception.Logistic+" - "+_Exception.Refx);
		}
		ZZTrace.Debug(ZFILE_NAME,"...123456...Count "+o_Entity.Exceptions.Count);
		if (o_Entity.Exceptions.Count==0) {
		Trans.Commit();
		_UID08032AV.Entity		= o_Entity;	
		_UID08032AV.ZZVIEW_STATUS_CODE		= _UID08032AV.ZZEventStatus;
		_UID08032AV.ZZVIEW_STAGEU_CODE		= _UID08032AV.ZZEventStage;
		}									
		_UID08032AV.Exceptions		= o_Entity.Exceptions;
	}
		public override void OnDelete()
		{
		UID08032AE	o_Entity	= _UID08032AM.Delete(_UID08032AV.Entity);
		if (o_Entity.Exceptions.Count==0) {
			// After the commit, OnRetrieve("NEXT") reloads through the model. Status and stage are
			// then set again, overriding what the retrieve set.
			Trans.Commit(); OnRetrieve("NEXT");
			_UID08032AV.ZZVIEW_STATUS_CODE= _UID08032AV.ZZEventStatus;
			_UID08032AV.ZZVIEW_STAGEU_CODE= _UID08032AV.ZZEventStage;
			}									
		_UID08032AV.Exceptions	= o_Entity.Exceptions;		
		}
	/// <summary>
	/// Passes the action code, defined code, current view status and sender "UID08032A" to the
	/// model. Unlike the other writers, it makes no Trans.Commit call itself.
	/// </summary>
	public override void OnUserDef(String cAction_Code,String cDefined_Code)
	{
		_XEventArgs.UDEF_CODE		= cDefined_Code;
		_XEventArgs.Events		= cAction_Code;
		_XEventArgs.STATUS_CODE		= _UID08032AV.ZZVIEW_STATUS_CODE;
		_XEventArgs.Sender		= "UID08032A";
		UID08032AE o_Entity		= _UID08032AM.UserDefine(_XEventArgs,_UID08032AV.Entity);
		if (o_Entity.Exceptions.Count==0) {
		_UID08032AV.Entity  		= o_Entity;
		_UID08032AV.ZZVIEW_STATUS_CODE			= _UID08032AV.ZZEventStatus;
		_UID08032AV.ZZVIEW_STAGEU_CODE			= _UID08032AV.ZZEventStage;
		ZZTrace.Debug(ZFILE_NAME,cAction_Code+","+cDefined_Code);
		} 
		_UID08032AV.Exceptions		= o_Entity.Exceptions;		
	}
	public override void Process()
	{
	try {
	// Trans must exist before the model receives it, and Initialize runs only after Trans and
	// ZZLiveBlock are set.
	Trans		= new StreamContext(DbName);
	Trans.Writeable	= true;			
	_UID08032AM.Trans					= Trans;
	_UID08032AM.ZZLiveBlock				= _UID08032AV.ZZLiveBlock;
	_UID08032AM.Initialize();
	base.Process();
	ZZTrace.Debug(ZFILE_NAME,"Process");
	} catch (LogisticException g) {
	_UID08032AV.Exceptions.Add(g);
	ZZTrace.Error(ZFILE_NAME,g);	
	// A failing rollback is logged and not rethrown, so the original error stays the one shown to
	// the view.
	try{Trans.RollBack();} catch (Exception z) {ZZTrace.Error(ZFILE_NAME,z);}
	} catch (Exception f) {
	// Other exceptions are wrapped as a LogisticException with the type name, message and
	// ZFILE_NAME, so the view shows one kind.
	_UID08032AV.Exceptions.Add(new LogisticException(f.GetType().Name,f.Message,ZFILE_NAME));
	ZZTrace.Error(ZFILE_NAME,f);	
	try{Trans.RollBack();} catch (Exception) {}
	} finally {
	Trans.Close();	
	ZZTrace.Debug(ZFILE_NAME,"Finally");
	}
	}
	/// <summary>
	/// The view is initialized from the HTTP context first, because DbName, event args, status and
	/// logon ID are all read from it; setValue runs last.
	/// </summary>
	public override void OnInit(System.Web.HttpContext objHttpContext)
	{
	_UID08032AV.OnInit(objHttpContext);		
	DbName				= _UID08032AV.DbName;
	this.ZZEventArgs		= _UID08032AV.ZZEventArgs;
	base.ZZVIEW_STATUS_CODE		= _UID08032AV.ZZVIEW_STATUS_CODE;
	_UID08032AM.ZZLOGON_ID		= _UID08032AV.ZZLOGON_ID;
	_UID08032AV.setValue();					
	return;
	}
	/// <summary>
	/// getValue runs before the view renders.
	/// </summary>
	public override void Render(HtmlTextWriter objTextWriter)
	{	
	_UID08032AV.getValue();	
	_UID08032AV.Render(objTextWriter);
	}	
}
}
