using Xunit;

public class StartUpTests
{
    [Fact]
    public void SceneKindsNameTheScenePaths()
    {
        Assert.Equal("Scenes/Logo", eUserSceneKind.Logo.GetPath());
        Assert.Equal("Scenes/Title", eUserSceneKind.Title.GetPath());
    }
}
