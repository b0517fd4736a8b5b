/*
 * Role business object that fetches a role by id through the role data-access class, using the
 * transfer held by AbstractBLL.
 */
using Model;
using Common.DataBase;
using ZYARSDAL.COMM;
using ZYARSDAL;
using ZYUtilTools;

namespace Common
{
    public class RoleBL : AbstractBLL, IRoleBL
    {

        public RoleBL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public RoleBL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        {
        }

        public Role GetRoleById(int roleId)
        {
            IRoleDAL roleDAL = GetDALInstance<IRoleDAL>(transfer);
            return roleDAL.SelectRoleById(roleId);
        }
    }
}
