// Kinds of phrases a crew member says (TalkingObject.Say).
namespace PrisaLin
{
    public enum FraseType
    {
        COME_TO_WORK,
        MEET_FRIEND1,
        MEET_FRIEND2,
        MEET_FRIEND3,
        MEET_FRIEND4,
    }
}
