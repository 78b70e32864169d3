using Exp.Domain;

namespace Exp.Logic
{
    // The player's state and actions; PlayerManager in a level, MockPlayerManager in the menus.
    public interface IPlayerManager
    {
        Player GetPlayer();

        void Arrive(Home home);

        void Next(Home home);

        void UseTime();

        void UseFinger();

        void SetCar(int car);
    }
}
