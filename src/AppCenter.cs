/*
 * Opens one UniWebView page and passes messages both ways between its JavaScript and the game.
 * show creates the view only when none exists, then injects a callProxy function whose requests
 * come back through receivedMessage into JsCallBack. JsCallBack reads a 'name_index|json' message,
 * acts on the JSON 'act' field, and usually answers through callWebApi, which passes the same
 * index back to the page's native proxy. breakWeb destroys the view, restores the orientation that
 * show saved and dismisses the HUD. The static webViewObject is the state that all of these share.
 */
using System;
using System.Collections;
using UnityEngine;
using SLua;

[CustomLuaClass]
public class AppCenter:MonoBehaviour
{
    /// <summary>
    /// Set on every show call, including calls that return early because a view already exists.
    /// </summary>
    private static string Url = null;
    /// <summary>
    /// Null means no view is open; show creates a view only while this is null, and
    /// OnWebViewShouldClose sets it back to null.
    /// </summary>
    public static UniWebView webViewObject;
    static int type;

    /// <summary>
    /// Saved in show before loading so that breakWeb can put the screen orientation back.
    /// </summary>
    static UnityEngine.ScreenOrientation lastOrientation;
    /// <summary>
    /// Id given to FrameDelayCall.remove in breakWeb and in the checkIOSApps and pageLoad handlers,
    /// to cancel a pending delayed call.
    /// </summary>
    static int delayCallId;
    void Start()
    {
       
    }
    void Update()
    {        
       
    }
    
    /// <summary>
    /// Url is stored before the null check, so calling show while a view is open only records the
    /// new URL and does not navigate.
    /// </summary>
    public static void show(string nURL,int ntype=0)
	{
		Url = nURL;
        if (webViewObject != null)
		{
			return;
		}
		GameObject webgo = new GameObject("WebViewObject");
		webViewObject = webgo.AddComponent<UniWebView>();
		webViewObject.OnReceivedMessage += receivedMessage;

        webViewObject.insets = new UniWebViewEdgeInsets(0, 0, 48, 0);
        webViewObject.toolBarShow = true;
        webViewObject.url =Url;
        lastOrientation = UnityEngine.Screen.orientation;
        webViewObject.Load();
        webViewObject.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);

        // This handler is attached after Load and only logs the result.
        webViewObject.OnLoadComplete += delegate(UniWebView view, bool success, string errorMessage) {
                if (success)
                {
                    Debug.LogError("Loading OK");
                }
                else
                {
                    Debug.LogError("Loading failed: " + errorMessage);
                }
            };
        // Returning true lets the view close, and clearing the field lets the next show call build
        // a fresh view.
        webViewObject.OnWebViewShouldClose += delegate(UniWebView webView)
            {
                Debug.LogError("--------=====================  OnWebViewShouldClose  ");
                webViewObject = null;
                return true;
            };


        // Needs webViewObject to be set, so it must run after the view is created.
        setCallBackFunc();
    }
	static void toStartLoad() {
		// Builds a message in the shape JsCallBack parses, with index 0 and act 'start', which
		// that method only logs.
		string str =string.Format("[setData_{0}|{1}]", "0", "{\"act\":\"start\",\"type\":\"set\",\"params\":{}}");
		JsCallBack (str);
	}
    static void setCallBackFunc()
    {
        string jsfun = "function callProxy(n){var proxy=App.Utils.getNativeProxy();var i=proxy.curIdx;var msg=n+'|'+proxy.args[i];var iframe = document.createElement('IFRAME');iframe.setAttribute('src', 'uniwebview://' + msg);document.documentElement.appendChild(iframe);iframe.parentNode.removeChild(iframe);iframe = null;}";
        webViewObject.AddJavaScript(jsfun);
    }
    /// <summary>
    /// Cancels any pending delayed call and destroys the view's GameObject at once, then restores
    /// the orientation saved by show and dismisses the HUD.
    /// </summary>
    public static void breakWeb()
    {
        FrameDelayCall.remove(delayCallId);
        if (webViewObject != null)
        {
            UnityEngine.Object.DestroyImmediate(webViewObject.gameObject);
        }
        Debug.LogError("breakWebbreakWebbreakWebbreakWebbreakWebbreakWebbreakWebbreakWeb");
        UnityEngine.Screen.orientation = lastOrientation;
        SVHUDManager.dismiss();
        if (type == 1)
        {
        }
    }

    static void setauto()
    {			
        UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
    }
    
    private static void receivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        Debug.LogError("receivedMessage    message.rawMessage   : " + message.rawMessage);

        Debug.LogError("receivedMessage    message.path   : " + message.path);
        JsCallBack(message.rawMessage);
    }
    /// <summary>
    /// Expects URL-encoded text of the form 'prefix_index|json'. For example,
    /// 'setData_5|{"act":"close","type":"set","params":{}}' gives index 5 and act 'close'.
    /// </summary>
    static void JsCallBack (string msg)
    {	
        msg = StringTools.urlDecode(msg);
        Debug.Log(string.Format("CallFromJS[{0}]", msg));
        // Null or empty text after decoding gets no reply.
        if (msg == null || msg.Length == 0) {
			return;
		}
		string[] fdata = msg.Split ('|');

		string[] ddata = fdata [0].Split ('_');
		int index = int.Parse (ddata [1]);
	    // JavaScript string concatenation turns an undefined proxy argument into the text
	    // 'undefined'. Such messages get no reply.
	    if(fdata[1]!="undefined")
	    {

			Hashtable callbackData = MiniJSON.jsonDecode (fdata [1]) as Hashtable;
			string act = callbackData ["act"].ToString ();
			string etype = callbackData ["type"].ToString ();
			Hashtable returndata;
			switch (act) {
			case "getSig":
					Debug.LogError ("JsCallBack   getSig");
					// The returned data is the MD5 of the params text with a fixed suffix
					// appended.
					string sig = StringTools.md5 (callbackData ["params"].ToString () + "abc");
					// Replies use the shape {"ret":1,"data":...}, and the page matches them to the
					// request by index.
					returndata=DataUtil.Hash("ret",1,"data",sig);
					callWebApi (index, MiniJSON.jsonEncode (returndata));
					break;
			case "reloadUserInfo":
					Debug.LogError ("JsCallBack   reloadUserInfo");
					returndata=DataUtil.Hash("ret",1,"data",string.Empty);
					callWebApi (index, MiniJSON.jsonEncode (returndata));
					break;
			case "quickJoin":
					Debug.LogError ("JsCallBack   quickJoin");
					returndata=DataUtil.Hash("ret",1,"data",string.Empty);
					callWebApi (index, MiniJSON.jsonEncode (returndata));
					break;
			case "installApp":
					{
					Debug.LogError ("JsCallBack   installApp");
					string str = callbackData ["params"].ToString ();
						if (str.Contains (":")) {
							Application.OpenURL (str);
							returndata = DataUtil.Hash ("ret", 1, "data", string.Empty);
							callWebApi (index, MiniJSON.jsonEncode (returndata));
						} else {
							Application.OpenURL (str);
							returndata = DataUtil.Hash ("ret", 1, "data", string.Empty);
							callWebApi (index, MiniJSON.jsonEncode (returndata));
						}
					break;
					}
			case "runApp":
					{
					Debug.LogError ("JsCallBack   runApp");
					string str = callbackData ["params"].ToString ();
						// Text containing ':' is opened as a URL and answered here. Any other text
						// goes to ExternalInterface.callExtern with handlerRunApp as the callback,
						// and this branch sends no reply.
						if (str.Contains (":")) {
							Application.OpenURL (str);
							returndata = DataUtil.Hash ("ret", 1, "data", string.Empty);
							callWebApi (index, MiniJSON.jsonEncode (returndata));
						} else {
							ExternalInterface.callExtern (18, handlerRunApp, str);
						}
					break;
					}
			case "close":
					Debug.LogError ("JsCallBack   close");
					// Closes the page without sending a reply.
					breakWeb ();
					break;
			case "clearCache":
					Debug.LogError ("JsCallBack   clearCache"); 
					returndata=DataUtil.Hash("ret",1,"data",string.Empty);
					callWebApi (index, MiniJSON.jsonEncode (returndata));
					break;
			case "start":
					Debug.LogError ("JsCallBack   start");
					break;
			case "checkIOSApps":
					Debug.LogError ("JsCallBack   checkIOSApps");
				    FrameDelayCall.remove (delayCallId);
				    // The reply is sent later from this callback, using the index captured by the
				    // lambda, with the returned text decoded back into JSON.
				    ExternalInterface.callExtern (17, (mdata) => {
						returndata=DataUtil.Hash("ret",1,"data",MiniJSON.jsonDecode(mdata));
						callWebApi (index, MiniJSON.jsonEncode(returndata));
					}, MiniJSON.jsonEncode (callbackData ["params"]));
					break;
			case "pageLoad":
					Debug.LogError ("JsCallBack   pageLoad");
						FrameDelayCall.remove (delayCallId);
				    break;
			default:
					// Acts not listed above still get an empty success reply, so the page's
					// callback fires.
					returndata = DataUtil.Hash ("ret", 1, "data", string.Empty);
					callWebApi (index, MiniJSON.jsonEncode (returndata));
					break;
			}
	    }
    }
    static void handlerRunApp(string data)
    {
    }
    /// <summary>
    /// data is placed into the script as it is, so it must already be valid JSON. Requires
    /// webViewObject to be non-null.
    /// </summary>
    public static void callWebApi (int index, string data) {
			webViewObject.EvaluatingJavaScript(string.Format("App.Utils.getNativeProxy()._dataCb({0},{1})", index.ToString (), data));
    }
	public static void CheckNewApp(){
    }
	public static void CheckResult(System.Object data){
    }
}
