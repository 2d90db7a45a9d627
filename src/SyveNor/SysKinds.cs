namespace SyveNor
{
    /* Platform a VBAProject is created for: the type of DecodedDirStream.SysKind. No code names a value. */
    public enum SysKinds
    {
    }
}
