/*
 * Copies one stream into another in 256-byte chunks until Read returns 0, then closes both
 * streams, so callers must not use either stream afterward.
 */
namespace ResumeManagerApp.Code.Helper;

public class InputOutput
{
    public static void ReadWriteStream(Stream readStream, Stream writeStream)
    {
        int bufferSize = 256;
        byte[] buffer = new byte[bufferSize];

        int bytesRead = readStream.Read(buffer, 0, bufferSize);

        while (bytesRead > 0)
        {
            writeStream.Write(buffer, 0, bytesRead);
            bytesRead = readStream.Read(buffer, 0, bufferSize);
        }

        readStream.Close();
        writeStream.Close();
    }
}
