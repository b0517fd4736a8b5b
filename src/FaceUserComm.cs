/*
 * Business object with no members beyond a parameterless constructor.
 */
using Common;
using Model;
using ZYARSDAL.COMM;
using ZYARSDAL;
using ZYUtilTools;

namespace Common
{
    public class FaceUserComm : AbstractBLL 
    {
        public FaceUserComm() { }

    }
}
