/*
 * Lets Janus web controls use the ASP.NET AJAX ScriptManager without compiling against it: types
 * are found by name among the loaded assemblies, the manager is found by walking the page's
 * control tree, and its RegisterClientScriptBlock, RegisterStartupScript and RegisterHiddenField
 * methods are called through reflection. A caller usually gets the manager from GetScriptManager
 * and passes it to the Register methods, and each of those does nothing when the manager is null,
 * so pages without a ScriptManager are skipped without error. IsAJAXCallback decides from a
 * request header or the page's type whether the request is an asynchronous callback.
 * SetScriptContentEx captures ClientScript output and splits it into script file URLs and inline
 * script bodies. Every member is static and no state is shared between calls.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace Janus.Web.Common
{
    public class JanusCommon
    {

        /// <summary>
        /// Reads every value of the janusAJAXCallback header and splits each one on commas, because
        /// repeated headers can arrive folded into one comma-joined value. It returns true at the
        /// first trimmed piece equal to "true"; the comparison is case-sensitive, so "True" does
        /// not count. Example: the value "false, true" splits into "false" and " true", the second
        /// trims to "true", and the result is true.
        /// </summary>
        private static bool _isAJAXCallback(NameValueCollection Headers)
        {
            // GetValues returns null when the header is absent, which is why the null check comes
            // before the loops.
            string[] vals = Headers.GetValues("janusAJAXCallback");
            if (vals != null)
            {
                foreach (string _val in vals)
                {
                    foreach (string val in _val.Split(','))
                    {
                        if (val.Trim() == "true")
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first control whose runtime type is the
        /// given type or derives from or implements it, or null when none matches. Children of an
        /// earlier sibling are searched before later siblings, and a control that matches is
        /// returned without its own children being searched.
        /// </summary>
        private static object _containsControlsOfType(ControlCollection controls, Type type)
        {
            object _found = null;
            foreach (Control ctrl in controls)
            {
                if (type.IsAssignableFrom(ctrl.GetType()))
                {
                    _found = ctrl;
                    break; //only need to get the first one
                }
                else
                {
                    //now check child controls for this type
                    object _t = _containsControlsOfType(ctrl.Controls, type);
                    if (_t != null)
                    {
                        _found = _t; 
                        break;
                    }
                }
            }
            return _found;
        }

        /// <summary>
        /// Same traversal and match rule as _containsControlsOfType, but it returns only whether a
        /// match exists. Keep the two in step if the match rule changes.
        /// </summary>
        public static bool ContainsControlsOfType(ControlCollection controls, Type type)
        {
            bool _foundMatch = false;
            foreach (Control ctrl in controls)
            {
                if (type.IsAssignableFrom(ctrl.GetType()))
                {
                    _foundMatch = true;
                    break; //only need to get the first one
                }
                else
                {
                    //now check child controls for this type
                    bool _found = ContainsControlsOfType(ctrl.Controls, type);
                    if (_found)
                    {
                        _foundMatch = true;
                        break;
                    }
                }
            }
            return _foundMatch;
        }

        
        /// <summary>
        /// Resolved by name, so the result is null when AjaxControlToolkit is not loaded into the
        /// current application domain.
        /// </summary>
        public static Type GetExtenderControlType()
        {
            return GetType("AjaxControlToolkit.ExtenderControlBase");
        }


        /// <summary>
        /// Looks the full type name up in each assembly already loaded into the application domain,
        /// in the order GetAssemblies returns them, and stops at the first hit. A type whose
        /// assembly has not been loaded yet is not found and the result is null.
        /// </summary>
        public static Type GetType(string stype)
        {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            Type _type = null;
            foreach (Assembly asm in asms)
            {
                try
                {
                    // Assembly.GetType(string) returns null rather than throwing when the name is
                    // absent. Any exception from one assembly is swallowed by the catch below so
                    // the search moves on to the next assembly.
                    _type = asm.GetType(stype);
                    if (_type != null)
                        break;
                }
                catch
                {
                    //do nothing
                }
            }
            return _type;
        }


        public static Type GetScriptManagerType()
        {
            // Null when System.Web.Extensions is not loaded, and that makes GetScriptManager
            // return null as well.
            return GetType("System.Web.UI.ScriptManager");
        }

        //------------ GetScriptManager Overload 1 ------------
        public static Object GetScriptManager(Control control)
        {
            // control.Page is null for a control not yet placed on a page, so this overload needs
            // a control that already belongs to one.
            return GetScriptManager(control.Page);
        }

        //------------ GetScriptManager Overload 2 ------------
        public static Object GetScriptManager(Page page)
        {            
            object _manager = null;
            // When the ScriptManager type cannot be resolved there is nothing to match against, so
            // null is returned before any tree walk.
            Type stype = GetScriptManagerType();
            if (stype == null)
                return null;
            // Searches from the page's root controls and returns the first ScriptManager, or a
            // subclass of it, in pre-order, or null if the page has none.
            _manager = _containsControlsOfType(page.Controls, stype);
            return _manager;
        }

        public static Object GetScriptControlManager(object manager)
        {
            // Looks for a non-public instance property declared on the manager's own runtime type.
            // DeclaredOnly means a property defined on a base class is not found when the manager
            // is a subclass. The result is null when the property is missing, and a null manager
            // throws at GetType.
            PropertyInfo pinfo = manager.GetType().GetProperty("ScriptControlManager", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pinfo != null)
            {
                return pinfo.GetValue(manager, null);
            }
            return null;
        }

        //------------ IsAJAXCallback Overload 1 ------------
        public static Boolean IsAJAXCallback(Control control)
        {            
            // As with GetScriptManager, the control must already be on a page for control.Page to
            // be usable.
            return IsAJAXCallback(control.Page);
        }

        //------------ IsAJAXCallback Overload 2 ------------
        public static Boolean IsAJAXCallback(Page page)
        {
            // The header check runs first. When it is false, the page counts as a callback if its
            // type implements IScriptManagerInternal, resolved by name. Any exception in either
            // step is swallowed, so the method answers false rather than throwing.
            bool _ret = false;
            try
            {
                _ret = false;
                if (page.Request != null)
                {
                    _ret = _isAJAXCallback(page.Request.Headers);
                }
                if (!_ret)
                {
                    try
                    {
                        Type _inst = GetType("System.Web.UI.IScriptManagerInternal");
                        if (_inst != null)
                        {
                            // If the interface type cannot be resolved, this test is skipped and
                            // the header result stands.
                            if (_inst.IsAssignableFrom(page.GetType()))
                            {
                                _ret = true;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
            return _ret;
        }


        /// <summary>
        /// Walks up from the control's parent and returns the nearest ancestor that is an HtmlForm
        /// or a subclass of it. The control itself is never tested, even when it is a form, and a
        /// control with no parent gives null.
        /// </summary>
        public static Control GetParentForm(Control control)
        {
            Control _form = null;
            Control _parent = control.Parent;
            // The null check inside the do-while covers a first parent that is already null; the
            // loop then ends after one pass and the result is null.
            do
            {
                if (_parent != null)
                {
                    if (typeof(System.Web.UI.HtmlControls.HtmlForm).IsAssignableFrom(_parent.GetType()))
                    {
                        _form = _parent;
                        break;
                    }
                    _parent = _parent.Parent;
                }
            } while (_parent != null);

            return _form;
        }



        /// <summary>
        /// Builds one large client script block from the template below and fills in its
        /// placeholders. It then appends a call that starts loading the listed scripts, wraps
        /// everything in script tags and registers it under key through
        /// RegisterAJAXClientScriptBlock. The block defines client functions that
        /// RegisterAJAXClientScriptBlockEx and RegisterAJAXStartupScriptEx call, among them
        /// ___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER__LOADER, ScriptLoadedController and the fallback
        /// __doPostBack, so it must be registered before those blocks run.
        /// </summary>
        public static void RegisterAJAXClientScripts(object manager, Control control, Type type, string key, StringBuilder scriptsToLoad)
        {
            // On the client, startScriptsLoading drops the last two characters of the list, splits
            // the rest on the separator '~1_2~3' and pops entries, so URLs load from last to
            // first. Example: "x.js~1_2~3y.js;;" loses ";;", splits into x.js and y.js, and y.js
            // is requested first.
            string _script = @"
							//---------------------------------
							// Ajax Scripts 
							//---------------------------------			
							function JanusClientScriptsLoader(){
						    }
							JanusClientScriptsLoader.prototype = {								
									initialize:function(){
										//load the scripts
										var self = this;
										var url = %SCRIPTS_URL%
										this.startScriptsLoading(url);															
									},
									
									fileLoaded : function(script){
										if (script.readyState === 'loaded' || script.readyState === 'complete' || script.readyState === undefined) { 
											//mark the file as loaded
											script.onreadystatechange = null;
											script.onload = null;

										}
										
									},
									startScriptsLoading : function(remainingList){										
										var self = this;
										var stack = remainingList.substring(0, remainingList.length - 2).split('~1_2~3');
										while(stack.length > 0) {
											var url = stack.pop();
											ScriptLoader.loadScriptsAsync(url, null);
										}			
										
									}
						  	}						  	
						var JanusClientScriptsLoaderInstance = new JanusClientScriptsLoader();	
							//---------------------------------------------
							function ___JAJX_MANAGER() {	var ___JAJX_MANAGER = getScriptManager();return ___JAJX_MANAGER;}
							function ___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER() {var scriptLoader = new JanusClientScriptsLoader();return scriptLoader;}
							function ___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER__LOADER() { var clientLoader__manager = new JanusClientScriptsLoader(); clientLoader__manager.initialize();}
							//-----Add Load Function-----------
							var janusManager = ___JAJX_MANAGER();                            
              function JanusClientScriptLoader(lScript){												
								Date.invokeCachedMethod = function(typeName, methodName, data, async, callback, userContext, failedCallback) {
									if($RBK$)
								    {
										var request = new Sys.Net.WebServiceLoadFailedException();
										request.set_webServiceClass(typeName);
										request.set_methodName(methodName);
										request.set_args(data);
										if (typeof ($invoker) != 'undefined') {
											$invoker.processXMLHttpRequest(funcThis.HTTPMethod, url, postData, doAsynReq, asynCallBack, onError, 'text/xml');
										}
									    if(arguments.length===3) {
                                            Sys.Net.WebServiceProxy.invoke(typeName, methodName, false, data);
										}
								      else 
							            {Sys.Net.WebServiceProxy.invoke(typeName, methodName, false, data, callback, userContext, failedCallback);}
                                    }
                                    else 	
								    {	
										if($FSK$ || $CHK$) {
											var request = jQuery.janus.ajax({
													url: typeName,
													type: 'POST',
													dataType: 'json',
													data: JanusAjaxController.functionExecuteToAjaxObject('CachedDateMethod', [methodName, data]),
													success: function (msg) {
														callback(msg);
													},
													error: function (e) {
														if (failedCallback) {
															failedCallback(e);
														}
													}
											});
											return request;
										} else {
											var request = new Sys.Net.WebRequest();
											var body = Sys.Serialization.JavaScriptSerializer.serialize(data);
											request.set_url(typeName + '/' + methodName);
											request.set_body(body);
											request.get_headers()['Content-Type'] = 'application/json; charset=utf-8';
								            var executor = new Sys.Net.XMLHttpExecutor();
								            executor.executingRequest = executor;
									        request.set_executor(executor);
									        var response = new Sys.Net.WebServiceResponse();
									        response.set_statusCode(200);

									        var result = Sys.Serialization.JavaScriptSerializer.deserialize(body);
									
											        if (typeof ($invoker) != 'undefined') {
											            if (async && typeof ($invoker) != 'undefined') {
											                $invoker.processXMLHttpRequest(funcThis.HTTPMethod, url, postData, doAsynReq, asynCallBack, onError, 'text/xml');
											            }
								                            else
											            {
											                var dtnow = new Date(result.d);
											                return callback(dtnow);
											            }
								                        }                                        								       											
											response.set_responseData(Sys.Serialization.JavaScriptSerializer.serialize(result.d || null));									
											callback(response.get_object(), null);
											
											return request;
										}
								        }
								    }
									function up__regPV1(eventType, handlerFunc){ 
										return up__regPV(eventType, handlerFunc);
									}
									function up__preProcessPartialRendering() {}
								if (typeof Sys != undefined) {
									if (Sys._ScriptLoaderTask) {
										Sys._ScriptLoaderTask.prototype._dispose = function() {
											Array.clear(this._scriptsToLoad);
											if (this._currentTask) {
												if (Sys.Browser.agent === Sys.Browser.InternetExplorer) {
													this._currentTask.readyState = 'loaded';
												}
												else {
													this._currentTask.textContent = '';
												}
											}
											this._charSetType = null;
											this._resourceUrl = null;
											this._url = null;
											this._scriptText = null;
											this._scriptType = null;
											this._printScriptGlobalVariable = null;
											this._printScriptRegistrations = null;
											if (!Array.contains(Sys._ScriptLoader.getInstance()._activeTasks, this)) {
												this._notifyScriptLoaded();
											}
										};
									}
								}	
							if (typeof(__doPostBack)==='undefined')	{ function __doPostBack(eventTarget, eventArgument){				
							      var theform;
							      if (window.navigator.appName.toLowerCase().indexOf('microsoft') > -1) {
							          theform = document.forms['%FORM_NAME%'];
							      }
							      else {
							          theform = document.forms['%FORM_NAME%'];
							      }                        						     
							      theform.__EVENTTARGET.value = eventTarget;
							      theform.__EVENTARGUMENT.value = eventArgument;
							      theform['UH_STATE'].value ='';
							      try{if(typeOf(calleeComponentName)!=='undefined') { theform['UH_STATE_EMPTY'].value =calleeComponentName;theform['ASSISTANT_GTU_INSTRUTORRR'].value='Script_Component_CallBack $^$ ';}}catch(e){}
							      //set current context field
							      if(theform['context_artifacts']==null){ var eleCBS = document.createElement('input'); eleCBS.setAttribute('name', 'context_artifacts'); eleCBS.setAttribute('value', encodeURIComponent($R('contextArtifacts')) ); eleCBS.setAttribute('type', 'hidden');           
							         theform.appendChild(eleCBS);}else{theform['context_artifacts'].value = encodeURIComponent($R('contextArtifacts')); }
							         var hiddenField = document.getElementById('__VALIDATION_SCRIPT');
                           if (hiddenField != null && hiddenField.value) hiddenField.value += '\\n ' + eventArgument ;else if (hiddenField != null) hiddenField.value = eventArgument;							      
							      theform.submit();}}
							if (typeof(JanusCodeStore) === 'undefined') {
							var JanusCodeStore = {};	
							JanusCodeStore.Handle = {
								'refresh':function(){
									if (Sys.WebForms.PageRequestManager != undefined) {
											if (Sys.WebForms.PageRequestManager.getInstance() != null) {
												Sys.WebForms.PageRequestManager.getInstance()._endPostBack = function(error, result){}
											}
									}
								}
							};
							}														
									Sys.Handle = JanusCodeStore.Handle;
									if (typeof(AjaxControlToolkit) === 'undefined') {
										Sys.Handle.refresh();
									}
							//--------------------------------------------------------------
							function ScriptLoadedController ()
							{
							  	Sys._ScriptLoaderTask.prototype._dispose.call(this);	
							}							
							//--------------------------------------------------------------
							//the google map decompression code
							//by this script bellow we solve the decompression problem of google map code.
							if (typeof(MGoogleMapsContainer)!='undefined')
							{
							    MGoogleMapsContainer.prototype.__beginPD = MGoogleMapsContainer.prototype._beginPD;
							    MGoogleMapsContainer.prototype._beginPD = function(ANoRefreshGMap){
							        if (typeof(google)=='undefined')
							        {
								        if (this.get_isInDesignMode())
								            this.__beginPD(ANoRefreshGMap);
							        }
							        else
							        {
									    this.__beginPD(ANoRefreshGMap);						            
						            }
					            }
				            }
							var gApplication = null;			
							// ------------------------------------------
							// To add an Load event for Body
							var _vIn = document.getElementById('__VALIDATION_SCRIPT');	
							if (_vIn != null) {_vIn.value = ''; }							
							// ------------------------------------------
							function getScriptManager()
							{
									if  (gApplication == null) {
											gApplication = Sys.WebForms.PageRequestManager.getInstance();										
									}
									return gApplication;
							}												                                                    
							";
            _script = _script.Replace("%SCRIPTS_KEY%", key);
            // The list is wrapped in single quotes so it becomes the JavaScript string literal
            // that initialize passes to startScriptsLoading.
            _script = _script.Replace("%SCRIPTS_URL%", string.Format("'{0}'", scriptsToLoad.ToString()));
            // The form's UniqueID is the key the fallback __doPostBack uses to find the form in
            // document.forms. It is an empty string when the page has no server form.
            _script = _script.Replace("%FORM_NAME%", control.Page.Form != null ? control.Page.Form.UniqueID : string.Empty);
            // Appended after the template so that, when the block runs,
            // JanusClientScriptsLoaderInstance is already defined earlier in the same script and
            // loading starts at once.
            _script += string.Format("JanusClientScriptsLoaderInstance.startScriptsLoading('{0}');", scriptsToLoad.ToString());
            // Script tags are added here because the registration call passes false for the
            // add-script-tags argument.
            RegisterAJAXClientScriptBlock(manager, control, type, key, string.Format("<script type=\"text/javascript\">{0}</script>", _script));
        }

        //------------------------------------------------------------------------------------------------------------
        //RegisterClientScriptBlock Overload 1
        public static void RegisterAJAXClientScriptBlock(object manager, Control control, Type type, string key, string script)
        {
            // Without a manager nothing is registered and no error is raised.
            if (manager != null)
            {                
                Type _manager = manager.GetType();
                // This first lookup finds public instance or static methods with exactly this
                // parameter list; ScriptManager's RegisterClientScriptBlock is a public static
                // one.
                MethodInfo pInfo = _manager.GetMethod("RegisterClientScriptBlock", new Type[] { typeof(System.Web.UI.Control),typeof(Type) ,typeof(string), typeof(string),typeof(Boolean) });
                if (pInfo == null)
                    pInfo = _manager.GetMethod("RegisterClientScriptBlock", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(System.Web.UI.Control), typeof(Type), typeof(string), typeof(string), typeof(Boolean) }, null);
                if (pInfo != null)
                {
										// For a static method the manager argument is ignored as
										// the target. The final false is the add-script-tags flag,
										// so the script text must already carry its own tags. When
										// no matching method is found, the registration is skipped
										// silently.
										pInfo.Invoke(manager, new object[] { control, type,key, script, false });									
                }
            }
        }

        //------------------------------------------------------------------------------------------------------------
        //RegisterClientScriptBlock Overload 2
        public static void RegisterAJAXClientScriptBlockEx(object manager, Control control, Type type, string key, string id, string script)
        {
            if (manager != null)
            {
				// Builds a script that first runs the client loader defined by
				// RegisterAJAXClientScripts and then defines a ScriptLoaded function. That
				// function sets a global reload flag, clears the __VALIDATION_SCRIPT field,
				// redefines the loader helpers and installs ScriptLoadedController as the loader
				// task's dispose. It then records a call to itself in __VALIDATION_SCRIPT and
				// posts back with that field as the event target. If anything throws, the catch
				// branch still installs the controller and posts back.
				string _script = "___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER__LOADER(); function ___JAJX_MANAGER____________MO______________ScriptLoaded(){try{";
				_script += "{$R('globalReload',true);} $('#__VALIDATION_SCRIPT').val('');";
				_script += @"		//---------------------------------------------
							function ___JAJX_MANAGER() {	var ___JAJX_MANAGER = getScriptManager();return ___JAJX_MANAGER;}
							function ___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER() {var scriptLoader = new JanusClientScriptsLoader();return scriptLoader;}
							function ___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER__LOADER() { var clientLoader__manager = new JanusClientScriptsLoader(); clientLoader__manager.initialize();}
							//-----Add Load Function-----------";
					// The check keeps repeated runs from reassigning dispose once
					// ScriptLoadedController is already in place.
					_script += "\nif (Sys._ScriptLoaderTask.prototype.dispose !== ScriptLoadedController)\n{";
					_script += "    Sys._ScriptLoaderTask.prototype.dispose = ScriptLoadedController;\n}";
					// The jQuery-style field update is tried first, with a plain DOM update as the
					// fallback when it throws.
					_script += "try{$('#__VALIDATION_SCRIPT').val($('#__VALIDATION_SCRIPT').val() + '\\n ___JAJX_MANAGER____________MO______________ScriptLoaded();');}catch(e){ document.getElementById('__VALIDATION_SCRIPT').value +=  '\\n ___JAJX_MANAGER____________MO______________ScriptLoaded();'; }";
					_script += "__doPostBack('__VALIDATION_SCRIPT', '')}catch(e)";
					_script += "{if (Sys._ScriptLoaderTask.prototype.dispose !== ScriptLoadedController)\n{";
					_script += "		Sys._ScriptLoaderTask.prototype.dispose = ScriptLoadedController;\n}";
					_script +="__doPostBack('__VALIDATION_SCRIPT', '');}}";
                // The caller's script text is embedded as a single-quoted string argument in the
                // call to the function defined above.
                _script += string.Format("___JAJX_MANAGER____________MO______________ScriptLoaded('{0}');", script);
                _script = _script.Replace("%UPS_ELEMENT%", id);
                _script = _script.Replace("%UPS_KEY%", key);
                // Registered as a client script block under type and key; ScriptManager emits a
                // block only once for the same type and key.
                RegisterAJAXClientScriptBlock(manager, control, type, key, string.Format("<script type=\"text/javascript\">{0}</script>", _script));
            }
        }

        /// <summary>
        /// Same two-step reflection lookup as RegisterAJAXClientScriptBlock, applied to
        /// RegisterStartupScript. Startup scripts are emitted near the end of the form, so they run
        /// after the page's elements exist.
        /// </summary>
        public static void RegisterAJAXStartupScript(object manager, Control control, Type type, string key, string script)
        {
            if (manager != null)
            {
                Type _manager = manager.GetType();
                MethodInfo pInfo = _manager.GetMethod("RegisterStartupScript", new Type[] { typeof(Control), typeof(Type),typeof(string), typeof(string), typeof(Boolean) });
                if (pInfo == null)
                    pInfo = _manager.GetMethod("RegisterStartupScript", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(string), typeof(bool) }, null);
                if (pInfo != null)
                {
                        pInfo.Invoke(manager, new object[] { control, type, key, script, false });
                }
            }
        }

        public static void RegisterAJAXStartupScriptEx(object manager, Control control, Type type, string key, string id, string script)
        {
            if (manager != null)
            {                
                // Template wrapped in an immediately invoked function inside try/catch. It runs
                // the client loader, installs ScriptLoadedController as the loader task's dispose
                // if not already installed, sets the __VALIDATION_SCRIPT field and posts back with
                // that field as the event target. The catch branch still installs the controller
                // and posts back, so a postback happens on both paths.
                string _script = @"try{(function(){___JAJX_MANAGER__CLIENT_SCRIPTS_LOADER__LOADER();
                                    function ___JAJX_MANAGER____________MO______________ScriptLoaded() {
                                        {$R('globalReload', true);}
			                                              $('#__VALIDATION_SCRIPT').val('');
			                                              %REMOVE_SCRIPT_LOAD_CONSTRAINT%
			                                              location.reload(true);
                                    }
			                                      if (Sys._ScriptLoaderTask.prototype.dispose !== ScriptLoadedController) {
			                                                Sys._ScriptLoaderTask.prototype.dispose = ScriptLoadedController;                                                    
			                                         }            
			                                         $('#__VALIDATION_SCRIPT').val($('#__VALIDATION_SCRIPT').val().length > 0 ? ('\n' + ('%ON_COMPLETE%' + parseInt(null))) : '%ON_COMPLETE%' + null);
			                                         __doPostBack('__VALIDATION_SCRIPT', '');
			                                 })();} catch (e) {
			                                        if (Sys._ScriptLoaderTask.prototype.dispose !== ScriptLoadedController) {
			                                                Sys._ScriptLoaderTask.prototype.dispose = ScriptLoadedController;
			                                        }
			                                        __doPostBack('__VALIDATION_SCRIPT', '');
			                                 }";
                // The caller's script is placed after return inside a function body, so it must
                // form valid JavaScript in that position. The function's source text is then
                // evaluated inside $janus.invoker.begin.
                _script += string.Format("var clientScript = (function () {{return {0}}});$janus.invoker.begin(function () {{ eval(clientScript.toString());}});", script);
                // The placeholder is cleared so no extra statements are inserted before
                // location.reload in the template.
                _script = _script.Replace("%REMOVE_SCRIPT_LOAD_CONSTRAINT%", string.Empty);
                _script = _script.Replace("%UPS_ELEMENT%", id);
                _script = _script.Replace("%UPS_KEY%", key);
                // Registered as a startup script, unlike RegisterAJAXClientScriptBlockEx, so it is
                // emitted after the form's elements.
                RegisterAJAXStartupScript(manager, control, type, key, string.Format("<script type=\"text/javascript\">{0}</script>", _script));
            }
        }

        /// <summary>
        /// Same lookup pattern, applied to RegisterHiddenField with a (Control, string, string)
        /// signature, so the field is declared through the manager with its name and initial value.
        /// A null manager or a missing method means nothing happens.
        /// </summary>
        public static void RegisterAJAXHiddenField(object manager, Control control, string hiddenFieldName, string hiddenFieldInitialValue)
        {
            if (manager != null)
            {
                Type _manager = manager.GetType();
                MethodInfo pInfo = _manager.GetMethod("RegisterHiddenField", new Type[] { typeof(Control), typeof(string), typeof(string) });
                if (pInfo == null)
                    pInfo = _manager.GetMethod("RegisterHiddenField", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(Control), typeof(string), typeof(string) }, null);
                if (pInfo != null)
                {
                    pInfo.Invoke(manager, new object[] { control, hiddenFieldName, hiddenFieldInitialValue });
                }
            }
        }

        /// <summary>
        /// info must be a method callable on page.ClientScript that takes one HtmlTextWriter and
        /// renders into it; its output is captured in sb through the StringWriter. Two regex passes
        /// follow. The first appends the src URL of each script tag to scriptsFiles in document
        /// order. The second appends each non-empty inline body, with any CDATA wrapper removed, to
        /// scriptsContent. Both lists are appended to and never cleared.
        /// </summary>
        public static void SetScriptContentEx(Page page, MethodInfo info, ArrayList scriptsFiles, ArrayList scriptsContent)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter hw = new HtmlTextWriter(sw);            
            
            info.Invoke(page.ClientScript, new object[] { hw });
            //----------------------------
            string _html = sb.ToString();
            // Group 2 captures the URL inside single or double quotes, and src may come after
            // other attributes. Example: <script type="text/javascript" src="/a.js"></script>
            // yields "/a.js".
            Regex _reg = new Regex(@"<script([^>]*?)src\s*=\s*[""']([^""']+)[""']", RegexOptions.Singleline);
            if (_reg.IsMatch(_html))
            {
                
                MatchCollection _matchCol = _reg.Matches(_html);
                for (int i = 0; i < _matchCol.Count; i++)
                {
                    Match _m = _matchCol[i];
                    scriptsFiles.Add(_m.Groups[2].Value);
                }

            }
            // The lazy body capture with Singleline ends each match at the nearest </script>, even
            // across newlines. A script tag with only a src attribute has an empty body and adds
            // nothing to scriptsContent.
            _reg = new Regex(@"<script[^>]*>(.*?)</script>", RegexOptions.Singleline);
            if (_reg.IsMatch(_html))
            {
                MatchCollection _allMatches = _reg.Matches(_html);
                for (int i = 0; i < _allMatches.Count; i++)
                {
                    Match _m = _allMatches[i];
                    StringBuilder sb2 = new StringBuilder();
                    // The pattern has a single capture group, so this loop looks at the body only.
                    // A body that is exactly the word script, in any case, is skipped.
                    for (int j = 1; j < _m.Groups.Count; j++)
                    {
                        string _s = _m.Groups[j].Value;
                        if (!String.IsNullOrEmpty(_s) && String.Compare(_s, "script", true) != 0)
                        {
                            //remove the <![CDATA[ and //]]>
                            Regex _r = new Regex(@"<!\[cdata\[(.*?)/\/\]\]>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                            if (_r.IsMatch(_s))
                            {
                                _s = _r.Match(_s).Groups[1].Value;
                            }
                            else
                            {
                                _r = new Regex(@"/\*<!\[cdata\[\*/(.*?)/\*\]\]>\*/", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                                if (_r.IsMatch(_s))
                                {
                                    _s = _r.Match(_s).Groups[1].Value;
                                }
                            }
                            // A body with neither wrapper is appended unchanged.
                            sb2.Append(_s);
                        }
                    }

                    // Each script tag with a non-empty result becomes exactly one entry in
                    // scriptsContent.
                    if (sb2.Length > 0)
                        scriptsContent.Add(sb2.ToString());                    
                }
            }
        }
        
    }

}
