/*
 * Holds game-wide mode and state in static fields, so every caller shares one copy without needing
 * a Master instance. SetState and the GameState setter write the same field, and IsGameRun reads
 * it.
 */
using UnityEngine;
/// <summary>
///Master 游戏总控制区
/// </summary>
public class Master : MonoBehaviour
{
    public static GameMode gameMode = GameMode.NormalRun;
    public static bool isLevelMode = false;
    public static GameMode preGameMode = GameMode.None;//上一个状态
    /// <summary>
    /// Starts at None, so IsGameRun is false until some code sets Running.
    /// </summary>
    private static GameState gameState = GameState.None;
    /// <summary>
    /// 设置游戏状态,仅限状态切换触发一次的地方使用	
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(GameState state)
    {
        gameState = state;
    }
    /// <summary>
    /// 上一个游戏状态,仅限状态切换触发一次的地方使用
    /// </summary>
    public static GameState preGameState = GameState.Pause;
    public static void SetPreState(GameState state)
    {
        preGameState = state;
    }

    /// <summary>
    /// 游戏跑动状态下可执行操作的判断条件
    /// </summary>
    /// <returns></returns>
    public static bool IsGameRun()
    {
        return gameState == GameState.Running;
    }
    public static GameState GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
        }
    }
    public static GameState PreGameState
    {
        get
        {
            // Reading the public field preGameState directly, or via SetPreState, skips this
            // logging.
            Debug.Log("get preGameState:" + preGameState);
            return preGameState;
        }
        set
        {
            // Logs the value being replaced, since the assignment comes after.
            Debug.Log("set preGameState:" + preGameState);
            preGameState = value;
        }
    }

    public static bool showXiaobai = false;
    public static bool showMonkey = false;
}
