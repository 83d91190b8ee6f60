// Does the host's part: starts App in an 800 x 600 plug-in, hands it input and prints what is on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

// Constructing App runs the base Application constructor first, which sets Application.Current and
// creates the Host that every later call goes through.
var app = new SLGDemo5.App();
app.Host.Content.ActualWidth = 800;
app.Host.Content.ActualHeight = 600;
// Start raises App's Startup event through the host; the first Print comes after it because it
// walks RootVisual.
app.Host.Start();
var images = new List<Image>();
Print();

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int n = 0;
    // A command is a word and a number. Except for wait, the number is a 1-based index into the
    // images from the last listing, so "click 2" with three images listed presses the second.
    if (words.Length != 2 || !int.TryParse(words[1], out n) || (words[0] != "wait" && (n < 1 || n > images.Count)))
        Console.WriteLine($"can't follow: {line}");
    else if (words[0] == "click") app.Host.MouseLeftButtonDown(images[n - 1]);
    else if (words[0] == "right") app.Host.MouseRightButtonDown(images[n - 1]);
    else if (words[0] == "enter") app.Host.MouseEnter(images[n - 1]);
    else if (words[0] == "wait") app.Host.Wait(n);
    else Console.WriteLine($"can't follow: {line}");
    // The list is rebuilt after every line, even one that cannot be followed, so the next
    // command's numbers refer to this listing.
    Print();
}
app.Host.Exit();

void Print()
{
    images.Clear();
    Collect(app.RootVisual);
    Console.WriteLine("--");
    for (int i = 0; i < images.Count; i++)
    {
        double x = 0, y = 0;
        // Offsets are summed up the parent chain. For example, an image at Canvas.Left 3 inside a
        // canvas at 100 with a TranslateTransform X of -20 prints x 83.
        for (UIElement e = images[i]; e != null; e = (e as FrameworkElement).Parent as UIElement)
        {
            var t = e.RenderTransform as TranslateTransform;
            x += Canvas.GetLeft(e) + (t?.X ?? 0);
            y += Canvas.GetTop(e) + (t?.Y ?? 0);
        }
        var uri = (images[i].Source as BitmapImage)?.UriSource.OriginalString;
        // Only the text after ";component/" is printed, 11 being that marker's length. " missing"
        // is added when the full path names no file.
        var source = uri == null ? "no source" : uri.Substring(uri.IndexOf(";component/") + 11) + (File.Exists(uri) ? "" : " missing");
        Console.WriteLine($"{i + 1} {images[i].Parent.GetType().Name} {x:0.##},{y:0.##} {source}");
    }
}

void Collect(UIElement element)
{
    if (element is Image image) images.Add(image);
    // The search descends only through UserControl content and Panel children.
    if (element is UserControl control) Collect(control.Content);
    if (element is Panel panel) foreach (var child in panel.Children) Collect(child);
}
