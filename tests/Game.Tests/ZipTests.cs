using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ZipTests
{
    [Fact]
    public void DataZipIsUnpackedIntoTheCacheFolder()
    {
        Engine.Reset();
        string zip = CSZip.GetZipPath("Data");
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Data/entertain_info.txt").Open()))
            writer.Write("id\tname\n1\tjab");

        Assert.Equal(1, CSZip.Unzip("Data"));
        Assert.Equal("id\tname\n1\tjab", File.ReadAllText(Path.Combine(Application.temporaryCachePath, "Data/entertain_info.txt")));
        Assert.Equal(-4, CSZip.Unzip("Missing"));
    }
}
