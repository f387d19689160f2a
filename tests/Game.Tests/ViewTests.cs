using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ViewTests
{
    // Every shipped view loads as the engine loads it: each field it binds, each resource it names and each
    // button's handler is found.
    [Fact]
    public void EveryShippedViewBindsWhatItNames()
    {
        Engine.Reset();
        string resources = Path.Combine(Application.dataPath, "BoxingAngel/Resources");
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out, errors = System.Console.Error;
        System.Console.SetOut(log);
        System.Console.SetError(log);
        try
        {
            foreach (string file in Directory.GetFiles(resources, "*.prefab", SearchOption.AllDirectories))
            {
                string path = Path.ChangeExtension(Path.GetRelativePath(resources, file), null).Replace('\\', '/');
                Assert.NotNull(Resources.Load(path, typeof(GameObject)));
            }
        }
        finally
        {
            System.Console.SetOut(console);
            System.Console.SetError(errors);
        }
        Assert.True(log.ToString() == "", log.ToString());
    }
}
