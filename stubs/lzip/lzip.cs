// Stand-in for the lzip plug-in: unzips an archive into a folder with System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

public class lzip
{
    // 1 on success; -1 the archive cannot be opened, -3 extraction failed (the codes CSCheckZipData reports).
    public static int decompress_File(string zipArchive, string outPath)
    {
        ZipArchive archive;
        try
        {
            archive = ZipFile.OpenRead(zipArchive);
        }
        catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
        {
            return -1;
        }
        using (archive)
        {
            try
            {
                archive.ExtractToDirectory(outPath, true);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                return -3;
            }
        }
        return 1;
    }
}
