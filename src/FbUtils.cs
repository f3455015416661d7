/*
 * Static wrappers, exposed to Lua, over the Facebook Unity SDK for login, friend lists, app
 * requests and link sharing. Each forwards the caller's callback, which receives the SDK's result.
 */
using UnityEngine;
using Facebook.Unity;
using LuaInterface;
using SLua;
using System.Collections.Generic;
using System;
using SimpleJSON;
[CustomLuaClass]
public class FbUtils
{

    public FbUtils()
    {
    }

    public static void callFbLogin(FacebookDelegate<ILoginResult> callback)
    {
        // Only these three read scopes are requested; LogInWithReadPermissions takes read
        // permissions only.
        List<string> permissions = new List<string>(){
			"public_profile",
			"email",
			"user_friends",
		};
        FB.LogInWithReadPermissions(permissions, callback);
    }


    public static void getFbInAppFriends(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me/friends", HttpMethod.GET, callback);
    }


    public static void getFbInvitableFriends(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me/invitable_friends", HttpMethod.GET, callback);
    }


    public static void sendFbInviteFriends(string idList, FacebookDelegate<IAppRequestResult> callback)
    {


        string message = "Come play this great game!";
        // The whole idList string becomes a single recipient entry; it is not split into several
        // ids.
        List<string> recipients = new List<string>() { idList };
        FB.AppRequest(
            message: message,
            to: recipients
           , callback: callback
        );

    }

    public static void AppRequest(string message, LuaTable to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
    {
        string[] ids = null;

        if (to != null)
        {
            // The id array is sized from the table's length and filled in iteration order, each
            // value turned into a string. A null table passes null ids to the SDK.
            ids = new string[to.Length];

            int i = 0;
            foreach (LuaTable.TablePair obj in to)
            {
                ids[i++] = Convert.ToString(obj.value);
            }
        }
        FB.AppRequest(message, ids, null, null, null, data, title, callback);
    }

    public static void FeedShare(string linkName, string linkCaption, string linkDescription, string pictureUrl, FacebookDelegate<IShareResult> callback)
    {

        // Both strings must be absolute URIs, or the Uri constructor throws before any share
        // starts.
        Uri contentUrl = new Uri(linkName);
        Uri photoUrl = new Uri(pictureUrl);
        FB.ShareLink(
                    contentURL: contentUrl,
                    contentTitle: linkCaption,
                    contentDescription: linkDescription,
                    photoURL: photoUrl,
                    callback: callback
            );

    }
}
