/// <summary>Task names used by the fly mode.</summary>
public class GameHelpers
{
    public class TaskType
    {
        /// <summary>The continue (revive) button of the fly mode counts as a revive.</summary>
        public const global::TaskType FLY_CONTINUEBUTTON = global::TaskType.次复活;
    }
}
