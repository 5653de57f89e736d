// Stand-in for Fusillade: how urgent a request is. A higher value goes first when requests wait.
namespace Fusillade
{
    public enum Priority
    {
        Speculative = 10,
        Background = 20,
        UserInitiated = 100
    }
}
