namespace Game.Logic
{
    // A bean that BeanFactory initializes once it is registered.
    public interface IInitialize
    {
        void Initialize();
    }
}
