/*
 * On Start this caps the frame rate at 60, initialises the Facebook Android plugin and subscribes
 * handlers to its share-dialog events. FBPost builds a dictionary with link, name, picture and
 * caption entries and opens the share dialog with it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class share : MonoBehaviour
{

    static Action<Dictionary<string, object>> cb;
    static Action<string> cc;



    public void Start()
    {
        Application.targetFrameRate = 60;
        FacebookAndroid.init(true);

        FacebookManager.shareDialogSucceededEvent += result =>
        {
        };




        FacebookManager.dialogCompletedWithUrlEvent += result =>
        {
            if (result.Contains("post_id"))
            {

            }
        };

    }


    bool checkNet()
    {
        return true;
    }

    public void FBPost()
    {
        if (checkNet())
        {


            // These keys name the fields that the share dialog fills in.
            var properties = new Dictionary<string, object>
	{
		{ "link", "https://play.google.com/store/apps/details?id=com.example.tennislive3d" },
		{ "name", "I Won this Match on Tennis Live 3D! Most Addictive Game!" },
		{ "picture", "http://i.imgur.com/53lyCFp.png?1" },
		{ "caption", "Awesome Game !" }

	};
            FacebookAndroid.showFacebookShareDialog(properties);

        }
        else
        {
        }
    }




}
