/*
 * Validates account and role input with regular expressions and measures a string's UTF-16 byte
 * size; the static methods share no state.
 */
using System.Text.RegularExpressions;
using System.Text;

public class CheckSubmit {

    /// <summary>
    /// 昵称验证
    /// </summary>
	public static bool CheckUsername(string Username)
    {
        // One ASCII letter or digit, then 3 to 15 word characters, so 4 to 16 characters in all:
        // "ab_1" passes and "_abc" fails.
        return Regex.IsMatch(Username, @"^[a-zA-Z0-9]\w{3,15}$");
    }


    /// <summary>
    /// 对密码验证
    /// </summary>
    public static bool CheckPassWord(string Password)
    {
        return Regex.IsMatch(Password, @"^[a-zA-Z0-9]\w{5,17}$");
    }

    /// <summary>
    /// 对邮箱验证
    /// </summary>
    public static bool CheckEmail(string Eamil)
    {
        return Regex.IsMatch(Eamil, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
    }

    /// <summary>
    /// 角色名验证
    /// </summary>
    public static bool CheckRolename(string RoleName)
    {
        return Regex.IsMatch(RoleName, @"^\w+$");
    }

    /// <summary>
    /// 对string的长度进行判断
    /// </summary>
    public static int GetStringByteLength(string tempString)
    {        
        if (string.IsNullOrEmpty(tempString))
            return 0;
        // UTF-16 uses two bytes per ordinary character, so "abc" gives 6.
        return Encoding.Unicode.GetByteCount(tempString);
    }
}
