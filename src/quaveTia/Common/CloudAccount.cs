namespace quaveTia.Common
{
}
