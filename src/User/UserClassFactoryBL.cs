/*
 * A factory for the user, role and system-user business objects. Each call builds a new instance
 * bound to the given transfer and HIS data object, and nothing is cached between calls.
 */
namespace Common.User
{
    public class UserClassFactoryBL
    {
        public static IUserBL GetIUserBL(ZYUtilTools.ITransfer transfer, ZYUtilTools.HISDataObj hisDataObj)
        {
            return new UserBL(transfer,hisDataObj);
        }

        public static IRoleBL GetIRoleBL(ZYUtilTools.ITransfer transfer, ZYUtilTools.HISDataObj hisDataObj)
        {
            return new RoleBL(transfer, hisDataObj);
        }

        public static ISystemUserBL GetISystemUserBL(ZYUtilTools.ITransfer transfer, ZYUtilTools.HISDataObj hisDataObj)
        {
            return new SystemUserBL(transfer, hisDataObj);
        }
    }
}
