using System;
using System.Windows.Forms;
using System.Reflection;

namespace Zalnodor.DataManager
{
  /// <summary>
  /// AssemblyInfor情報にアクセスするクラスです。
  /// </summary>
  public class AssemblyInfoAccesser
  {
    /// <summary>
    /// 新しいインスタンスを作成する。
    /// </summary>
    public AssemblyInfoAccesser()
    {
    }

    ///////////////////////////////////////////////////////////////////////
    // プロパティ

    ////****************************************
    // AssembyProduct
    ////****************************************
    /// <summary>
    /// アセンブリ情報の製品名。
    /// </summary>
    public static string ProductName
    {
      get
      {
        // Passing false skips inherited attributes. The array holds only AssemblyProductAttribute
        // instances, so the cast below cannot fail.
        object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
        // An assembly that lacks the attribute gives an empty array. Returning the empty string
        // here avoids reading index 0 of it.
        if ((customAttributes == null) || (customAttributes.Length == 0))
        {
          return string.Empty;
        }
        return ((AssemblyProductAttribute)customAttributes[0]).Product;
      }
    }

    ////****************************************
    // Version
    ////****************************************
    /// <summary>
    /// バージョン情報。
    /// </summary>
    public static string Version
    {
      get
      {
        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
      }
    }

    ////****************************************
    // Copyright
    ////****************************************
    /// <summary>
    /// 著作権情報。
    /// </summary>
    public static string Copyright
    {
      get
      {
        // Same pattern as ProductName, but for AssemblyCopyrightAttribute.
        object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        if ((customAttributes == null) || (customAttributes.Length == 0))
        {
          return string.Empty;
        }
        return ((AssemblyCopyrightAttribute)customAttributes[0]).Copyright;
      }
    }

    ////****************************************
    // 会社名
    ////****************************************
    /// <summary>
    /// アセンブリ情報の会社名情報
    /// </summary>
    public static string CompanyName
    {
      get
      {
        // Same pattern as ProductName, but for AssemblyCompanyAttribute.
        object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
        if ((customAttributes == null) || (customAttributes.Length == 0))
        {
          return string.Empty;
        }
        return ((AssemblyCompanyAttribute)customAttributes[0]).Company;
      }
    }

    ////****************************************
    // 言語
    ////****************************************
    /// <summary>
    /// アセンブリ情報の言語 
    /// </summary>
    public static string Language
    {
      get
      {
        Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCultureAttribute), false);
        return null;
      }
    }
  } // class AssemblyInfoAccesser
} // namespace Zalnodor.DataManager
