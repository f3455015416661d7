/*
 * Shows the child object for the current I2 language and hides the others, updating on every
 * language change. Awake fills the code-to-object table and registers changeLan with
 * LanguageManager, and OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class SimpleLocal : MonoBehaviour
{
    public GameObject objTW;
    public GameObject objCN;
    public GameObject objEN;

    private Hashtable objList;

    void Awake()
    {
        objList = new Hashtable();
        objList["zh_TW"] = objTW;
        objList["zh_CN"] = objCN;
        objList["en_US"] = objEN;

        LanguageManager.AddHandler(changeLan);

        changeLan();
    }

    void Start () {
	}

    void changeLan()
    {
        foreach (DictionaryEntry de in objList)
        {
            if (de.Value != null)
            {
                GameObject go = (GameObject)de.Value;
                if (go != null)
                {
                    go.SetActive(false);
                }
            }
        }

        // A language outside the three codes gives null here, so all three objects stay hidden.
        GameObject current = (GameObject)objList[LanguageManager.CurrentLanguage];
        if (current != null)
        {
            current.SetActive(true);
        }
    }

	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        LanguageManager.RemoveHandler(changeLan);
    }
}
