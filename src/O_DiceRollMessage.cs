/*
 * Mirror message with an integer roll per player plus confirm and ready flags.
 */
using Mirror;
public struct O_DiceRollMessage : NetworkMessage
{
    public int player1Roll;
    public int player2Roll;
    public bool confirm;
    public bool ready;
}
