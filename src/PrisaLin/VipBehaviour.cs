
/*
 * Implements ICrewBehaviour with nothing but an empty public constructor.
 */
namespace PrisaLin
{
    public class VipBehaviour : ICrewBehaviour
    {
        public VipBehaviour()
        {
           
        }

      
    }
}
