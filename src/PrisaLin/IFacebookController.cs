/*
 * Facebook setup contract: InitFacebook takes an Action p, and InitSocial takes no arguments.
 */
namespace PrisaLin
{
    public interface IFacebookController {

        void InitFacebook(System.Action p);
        void InitSocial();
    }
}
