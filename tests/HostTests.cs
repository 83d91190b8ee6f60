/*
 * Checks that an exception thrown in a mouse handler is written to standard error with the
 * unhandled-error prefix, and that the host keeps dispatching later clicks.
 */
using System;
using System.IO;
using System.Windows.Controls;
using Xunit;

public class HostTests
{
    [Fact]
    public void HandlerErrorReachesThePageThroughAppAndTheHostGoesOn()
    {
        var element = new Canvas();
        int calls = 0;
        element.MouseLeftButtonDown += (s, e) => throw new InvalidOperationException("boom " + ++calls);
        var page = new StringWriter();
        // Standard error is captured in a string writer so the reported messages can be read back.
        Console.SetError(page);

        Plugin.App.Host.MouseLeftButtonDown(element);
        Plugin.App.Host.MouseLeftButtonDown(element);

        // The counter inside each message proves that both clicks reached the handler.
        Assert.Contains("Unhandled Error in Silverlight Application boom 1", page.ToString());
        Assert.Contains("Unhandled Error in Silverlight Application boom 2", page.ToString());
    }
}
