namespace EvtenexConf.Core;

/// <summary>EEPROM backup and restore as Intel HEX text; the implementation lives in the modules.</summary>
public interface IHexFileService
{
    Task<string> GenerateHexContentAsync(Func<int, Task<byte[]?>> readChunkFunc, int totalSize, int recordSize, int baseAddress);
    Task ParseAndWriteHexContentAsync(string hexContent, Func<int, byte[], Task> writeChunkFunc, IProgress<int>? progress);
}
