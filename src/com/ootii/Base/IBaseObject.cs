using UnityEngine;

namespace com.ootii.Base
{
    /// <summary>
    /// Receives both the previous and the new GUID.
    /// </summary>
    public delegate void GUIDChangedDelegate(string rOldGUID, string rNewGUID);

    /// <summary>
    /// Optional interface for objects used in these rigs.
    /// 
    /// NOTE:
    /// Although this is set up in our OOTII Games Framework, it is it is completely optional and is not
    /// required to use 'our' framework. In fact, if you want, you can remove it altogether.
    /// </summary>
    public interface IBaseObject
    {
        string GUID
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Declared apart from the GUID setter. The interface does not say whether GenerateGUID
        /// assigns its result.
        /// </summary>
        string GenerateGUID();
    }
}
