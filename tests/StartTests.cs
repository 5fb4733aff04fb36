/*
 * Starts with no saved values and checks that the program opens Home with its music playing and no
 * exception raised.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheProgramOpensHomeWithTheMusicPlaying()
    {
        Play.Start();

        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("Audio_BGMusic_0  playing BGMusic", EngineHost.PrintScreen());
        Assert.Empty(EngineHost.Exceptions);
    }
}
