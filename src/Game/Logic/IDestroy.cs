namespace Game.Logic
{
    // A bean that BeanFactory tells when its scene's beans are destroyed.
    public interface IDestroy
    {
        void OnDestroy();
    }
}
