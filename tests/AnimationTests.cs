/*
 * Drives an animation through the host's simulated clock and checks which frame image it shows
 * after each wait. It also counts how often its End event fires and checks whether it removes
 * itself from its parent canvas.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SLGDemo5.Controls.Sprite;
using Xunit;

public class AnimationTests
{
    /// <summary>
    /// Reads the current frame as the original string of the bitmap's URI; the null-conditional
    /// gives null instead of throwing while no frame is set.
    /// </summary>
    static string Frame(Animation animation) => ((BitmapImage)animation.Source)?.UriSource.OriginalString;

    [Fact]
    public void OneShotShowsFramesInOrderEndsOnceAndLeavesItsParent()
    {
        var parent = new Canvas();
        var animation = new Animation { Code = 1 };
        parent.Children.Add(animation);
        int ends = 0;
        animation.End += (s, e) => ends++;

        // For animation code 1, four waits of 100 each expect frames 0 to 3 in turn. The long wait
        // afterwards lets the run finish before the End count and the empty parent are checked.
        for (int i = 0; i < 4; i++)
        {
            Plugin.App.Host.Wait(100);
            Assert.Equal($"/SLGDemo5;component/Images/Animation/1/{i}.png", Frame(animation));
        }
        Plugin.App.Host.Wait(1000);

        Assert.Equal(1, ends);
        Assert.Empty(parent.Children);
    }

    [Fact]
    public void LoopStartsAgainAfterIntervalAndLoopInterval()
    {
        var animation = new Animation { Code = 1, Loop = true };

        // After 400 the loop is on frame 3, and it is still there at 999. One more tick, to 1000,
        // brings frame 0 back, and frame 1 follows 100 later.
        Plugin.App.Host.Wait(400);
        Assert.EndsWith("3.png", Frame(animation));
        Plugin.App.Host.Wait(599);
        Assert.EndsWith("3.png", Frame(animation));
        Plugin.App.Host.Wait(1);
        Assert.EndsWith("0.png", Frame(animation));
        Plugin.App.Host.Wait(100);
        Assert.EndsWith("1.png", Frame(animation));
        // Dispose takes sender and event arguments like an event handler, so null is passed for
        // both.
        animation.Dispose(null, null);
    }
}
