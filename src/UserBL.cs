/*
 * User business object whose three methods each resolve the user data-access class with the
 * transfer held by AbstractBLL and pass their argument through. They fetch a user by system user
 * id, look up codes by name, and update a user.
 */
using System;

using Model;
using Common.DataBase;
using ZYARSDAL.COMM;
using System.Data;
using ZYARSDAL;
using ZYUtilTools;

namespace Common
{
    public class UserBL : AbstractBLL, IUserBL
    {

        public UserBL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public UserBL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        {
        }

        public Model.User GetUserFromUserSysId(String userSysId)
        {
            IUserDAL userDAL = GetDALInstance<IUserDAL>(transfer);
            return userDAL.SelectUserByUserSysId(userSysId);
        }

        public DataSet GetPYCodeName(String name)
        {
            IUserDAL userDAL = GetDALInstance<IUserDAL>(transfer);
            return userDAL.SelectCodeName(name);
        }

        public Boolean ModiUser(Model.User user)
        {
            IUserDAL userDAL = GetDALInstance<IUserDAL>(transfer);
            // Returns the data layer's Boolean result unchanged.
            return userDAL.UpdateUser(user);
        }
    }
}
