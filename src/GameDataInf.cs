/// <summary>
/// Contract for showing a note panel for a given source and reason.
/// </summary>
public interface GameDataInf {
    void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "");
}
