/*
 * Keeps an allow mask and a deny mask of RightTypes bits, and a denied bit always wins over an
 * allowed one. The constructor clears every allowed bit that is also denied. Adding two values ORs
 * each mask and then builds the result through that constructor, so a deny on either side removes
 * the matching allow.
 */
using System.Linq;
using SystemExt;


namespace DynamicPermissions.DynamicPermissions
{
    /// <summary>
    /// Доступы для конкретного объекта
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Allow = {Allow}, Deny = {Deny}")]
    public struct AccessRights
    {
        /// <summary>
        /// Разрешающие доступы
        /// </summary>
        public int Allow;
        /// <summary>
        /// Запрещающие доступы
        /// </summary>
        public int Deny;


        public AccessRights(int allow = 0, int deny = 0)
        {
            // Example: allow 7 and deny 4 give Allow = 7 & ~4 = 3, while Deny stays 4.
            Allow = allow & (~deny);
            Deny = deny;
        }
        public static AccessRights operator +(AccessRights left, AccessRights right)
        {
            return new AccessRights(left.Allow | right.Allow, left.Deny | right.Deny);
        }

        /// <summary>
        /// Обладает ли объект правом доступа
        /// </summary>
        /// <param name="rightType">Тип права доступа</param>
        /// <returns></returns>
        public bool HasRights(RightTypes rightType)
        {
            // A right holds when all of its bits are allowed and not all of them are denied. With
            // Allow 3, HasRights(Edit = 4) is false.
            return (Allow & (int)rightType) == (int)rightType && (Deny & (int)rightType) != (int)rightType;
        }

        public override string ToString()
        {
            return string.Format("Allow = {{{0}}}, Deny = {{{1}}}", GetRightNames(Allow), GetRightNames(Deny));
        }

        private static string GetRightNames(int mask)
        {
            // Lists the enum values that share any bit with the mask, so mask 5 gives "Read,
            // Edit".
            var names = from right in System.Enum.GetValues(typeof (RightTypes)).Cast<RightTypes>()
                        where (mask & (int) right) != 0
                        select right.ToString();
            return string.Join(", ", names);
        }
    }
}
