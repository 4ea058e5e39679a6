/*
 * Defines license levels: six tier values that are distinct single bits, plus None, Trial and
 * Licensed with aliases that share their values.
 */
namespace NorvoZo.Proofing
{
    internal enum LicenseLevel
    {
        Tier1 = 0x00000100,     // 256
        Tier2 = 0x00010000,     // 65536
        Tier3 = 0x00100000,     // 1048576
        Tier4 = 0x01000000,     // 16777216
        Tier5 = 0x10000000,     // 268435456
        Tier6 = 0x00001000,     // 4096
        None = 0,
        Unlicensed = None,
        Trial = 1,
        Licensed = 2,
        Full = Licensed,
        Redist = Licensed
    }
}
