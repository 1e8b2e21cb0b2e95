// Stand-in for the AdinCube rewarded-video events: OnAdCompleted is raised only by a test's CompleteForTest().
using System;
public static class AdinCubeRewardedEventManager
{
    public static event Action OnAdCompleted;
    public static void CompleteForTest() => OnAdCompleted?.Invoke();
}
