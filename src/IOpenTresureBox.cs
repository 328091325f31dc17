/// <summary>
/// Contract for sending a card to the server and receiving an Item array.
/// </summary>
public interface IOpenTresureBox
{
    void SendCardToServer();
    void GetItems(Item[] itemArr);
}
