/*
 * Tutorial hint actions: close-message and close-reward buttons after Undefined.
 */
namespace PrisaLin
{
    public enum TutorialEnum
    {
        Undefined,
        CloseMessageButton,
        CloseRewardButton,
    }
}
