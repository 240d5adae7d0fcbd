/*
 * Creates uncompressed zip archives from a list of files and extracts archives, reporting failures
 * through eResponse. Extract reads the archive and unpacks it as separate steps, so each failure
 * maps to its own code. It logs each exception message and disposes the archive on every path.
 */
using System;
using Ionic.Zip;
using Ionic.Zlib;
using System.IO;

public static class ZipUtil
{
    public enum eResponse
    {
        OK,
        NG_READ,
        NG_UNPACK,
        NG_ACCESS,
        NG_OTHER
    }

    // ファイル名付きパスを複数指定しての圧縮
    public static void Compress(string sourcePath, string[] sourceFiles, string destinationPath)
    {
        // Each file must start with sourcePath. With sourcePath "C:\data" the length becomes 8, so
        // "C:\data\sub\a.txt" is stored under the folder "sub".
        int sourcePathLength = sourcePath.Length + (sourcePath.EndsWith("\\") ? 0 : 1);
        using (var zip = new ZipFile())
        {
            // Files are stored without compression.
            zip.CompressionLevel = CompressionLevel.None;
            for (int i = 0; i < sourceFiles.Length; i++)
            {
                string sourceFile = sourceFiles[i];
                var relativeFilePath = Path.GetDirectoryName(sourceFile.Substring(sourcePathLength));
                zip.AddFile(sourceFiles[i], relativeFilePath);
            }
            
            zip.Save(destinationPath);
        }
    }

    public static eResponse Extract(string sourcePath, string destinationPath)
    {
        ZipFile zip = null;
        bool isError = false;
        try
        {
            zip = ZipFile.Read(sourcePath);
        }
        catch (ZipException e)
        {
            new BaseDebug().Log(e.Message);
            isError = true;
        }
        catch (Exception e)
        {
            new BaseDebug().Log(e.Message);
            isError = true;
        }
        if (isError || zip == null)
        {
            if (zip != null)
            {
                zip.Dispose();
                zip = null;
            }
            // NG_READ covers both a ZipException and any other exception thrown while reading.
            return eResponse.NG_READ;
        }

        eResponse response = eResponse.OK;
        try
        {
            // Existing files at the destination are overwritten without any prompt.
            zip.ExtractAll(destinationPath, ExtractExistingFileAction.OverwriteSilently);
        }
        catch (ZipException e)
        {
            new BaseDebug().Log(e.Message);
            response = eResponse.NG_UNPACK;
        }
        catch (UnauthorizedAccessException e)
        {
            new BaseDebug().Log(e.Message);
            response = eResponse.NG_ACCESS;
        }
        catch (Exception e)
        {
            new BaseDebug().Log(e.ToString());
            response = eResponse.NG_OTHER;
        }

        if (zip != null)
        {
            zip.Dispose();
            zip = null;
        }
        return response;
    }
}
