/*
 * Sets a UILabel's text each time the object is enabled: specialText when the current channel
 * string is listed in chanelIds, normalText otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class UIChanelButtonText : MonoBehaviour {
    public ChannelText mChannelText;

    UILabel _mLabel;
    /// <summary>
    /// Fetched on first use and cached, so OnEnable works even if it runs before any other setup.
    /// </summary>
    UILabel mLabel 
    {
        get 
        { 
            if(_mLabel == null)
            {
                _mLabel = gameObject.GetComponent<UILabel>();
            }
            return _mLabel;
        }
    }

	void OnEnable () {
        string cName    = GameDataManager.getValstr(G_DataType.CHANNEL, false);
        if (mChannelText.chanelIds.Contains(cName))
        {
            mLabel.text = mChannelText.specialText;
        }
        else 
        {
            mLabel.text = mChannelText.normalText;
        }
	}
}

[Serializable]
public class ChannelText
{
    public List<string> chanelIds;
    public string specialText;
    public string normalText;
}
