/*
 * Step kinds in lowercase snake_case; empty is 0, hence the default value.
 */
namespace PrisaLin
{
    public enum TutorialStepType
    {
        empty,
        wait_player_event,
        show_message,
        show_asteroid,
        show_arrow,
        hide_arrow,
        wait_player_money,
        reset_occupation,
    }
}
