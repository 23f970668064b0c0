// Service contract: debug cheats applied by key (Cheats).
namespace PrisaLin
{
    public interface ICheats
    {
        void Apply(CheatAction cheatKey, double amount);
    }
}
