/*
 * Progress states for loading reference data, including abort and failure outcomes beside the
 * success steps.
 */
namespace Assets.Scripts.Controllers.GameReferences
{
    public enum RefLoadStatus
    {
        None,
        Abort,
        LoadingRefsInfo,
        RefsInfoReady,
        RefsFileLoading,
        RefsFileLoaded,
        RefsLoadFailed,
        RefsFileWritten,
        RefsLoaded
    }
}
