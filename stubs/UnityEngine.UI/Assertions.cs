// Stand-in for Assert (UnityEngine.Assertions): the namespace the game imports (BattleNumberCreator.cs) without calling any of it.

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
