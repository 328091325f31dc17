/*
 * Holds one level's completion record: its id, whether it can be challenged, its stars and its
 * best score. ToString writes "id,flag,stars,score" with the flag as 1 or 0, and the string
 * constructor parses the same four fields. CompareTo orders records by level id.
 */
using System;

/// <summary>
/// 关卡完成度
/// </summary>
public class ModelLevelCompleteMessage:IComparable
{
    private int _levelID;

    private bool _canChallenge;

    private int _starNum;

    private int _bestScore;

    public ModelLevelCompleteMessage(int id, bool canChallenge)
    {
        _levelID = id;
        _canChallenge = canChallenge;
    }

    public int CompareTo(object obj)
    {
        ModelLevelCompleteMessage message = obj as ModelLevelCompleteMessage;

        // A null argument, or an object that is not a ModelLevelCompleteMessage, throws
        // ArgumentException instead of being compared.
        if (message == null)
            throw new ArgumentException("obj");

        return _levelID.CompareTo(message.LevelID);
    }

    public string ToString()
    {
        int con = _canChallenge ? 1 : 0;
        return _levelID+","+con +","+_starNum+","+_bestScore;
    }

    public string showMessage()
    {
        return "关卡ID："+_levelID+"\t是否开启："+_canChallenge+"\t已获得星星数："+_starNum+"\t最好成绩："+_bestScore;
    }

    public ModelLevelCompleteMessage(string message)
    {
        string[] m = message.Split(',');
        _levelID = int.Parse(m[0]);
        // Only "1" yields true. For example, "3,1,2,150" gives level 3, challengeable, 2 stars and
        // a best score of 150. Input with fewer than four fields, or with non-numeric fields,
        // throws.
        _canChallenge = (m[1] == "1" ? 1 : 0) != 0;
        _starNum = int.Parse(m[2]);
        _bestScore = int.Parse(m[3]);

        showMessage();
    }

    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    public bool CanChallenge
    {
        get { return _canChallenge; }
        set { _canChallenge = value; }
    }

    public int StarNum
    {
        get { return _starNum; }
        set { _starNum = value; }
    }

    public int BestScore
    {
        get { return _bestScore; }
        set { _bestScore = value; }
    }


}
