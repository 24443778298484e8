/*
 * Reads vocab.txt lines, serializes them as a MessagePack array, and returns that as Base64 text.
 */
using MessagePack;
using System;
using System.Collections.Generic;

public partial class PackedDataProvider
{
    public static string MakeData()
    {
        // Resolved against the current working directory.
        string fname = "vocab.txt";
        List<string> slist = new List<string>(System.IO.File.ReadAllLines(fname));

        var byteData = MessagePackSerializer.Serialize(slist);
        var base64Str = Convert.ToBase64String(byteData);
        return base64Str;
   }
}
