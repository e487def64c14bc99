/*
 * Tests two gameplay components directly: the score controller's running total and label, and the
 * bar script copying its fill amount into an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests : EngineTest
{
    [Fact]
    public void GameControllerKeepsAndShowsTheScore()
    {
        var label = new GameObject("score").AddComponent<GUIText>();
        var controller = new GameObject("controller").AddComponent<GameController>();
        controller.scoreText = label;
        Run(1);
        Assert.Equal("score: 0", label.text);
        controller.AddScore(5);
        // Negative amounts subtract, so 5 then -2 leaves 3. The label updates on each call without
        // another Run.
        controller.AddScore(-2);
        Assert.Equal("score: 3", label.text);
    }

    [Fact]
    public void BarScriptSetsItsImageFillAtStart()
    {
        var image = new GameObject("bar").AddComponent<Image>();
        new GameObject("script").AddComponent<BarScript>().Set("fillAmount", 0.4f).Set("content", image);
        Run(1);
        Assert.Equal(0.4f, image.fillAmount);
    }
}
