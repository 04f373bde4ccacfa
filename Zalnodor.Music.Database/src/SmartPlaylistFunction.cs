/*
 * Turns smart playlist settings into filter and sort strings in ADO.NET DataColumn expression
 * syntax and converts the settings to and from XML. GenFilterString(SmartPlaylistProperty) builds
 * one clause per enabled rule through the per-rule overload and joins the clauses with and or or.
 * GenSortString maps the sort choice to column names and, for random order, derives four column
 * names from the stored seed. ToString and FromString round-trip the settings through
 * XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using SmartPlaylistDefines = Zalnodor.Music.Database.SmartPlaylistDefines;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace Zalnodor.Music.Database
{
  /// <summary>
  /// XmlSerializer writes the public fields. OrMatch is get-only, so it is not serialized and is
  /// always derived from AndMatch.
  /// </summary>
  [Serializable]
  public class SmartPlaylistProperty
  {
    public bool UseRules = true;
    public bool AndMatch = true;
    public bool OrMatch
    {
      get { return false == this.AndMatch; }
    }
    /// <summary>
    /// Rules are evaluated in list order, and disabled rules are skipped when the filter is built.
    /// </summary>
    public List<SmartPlaylistRuleRecord> Rules = new List<SmartPlaylistRuleRecord>();

    public SmartPlaylistSortOrderType SortOrder = SmartPlaylistSortOrderType.Random;
    public bool SortOrderReverce = false;
    /// <summary>
    /// ランダムモードの場合のシード値
    /// </summary>
    public int RandomSeed = (new Random()).Next();

    public int LimitValue = 10;
    public SmartPlaylistLimitType LimitType = SmartPlaylistLimitType.Songs;
    public bool ExceedLimit = false;
    /// <summary>
    /// 自動更新するかどうか
    /// </summary>
    public Boolean AutoUpdate = true;
  }

  [Serializable]
  public class SmartPlaylistRuleRecord
  {
    public bool UseCondition = false;
    /// <summary>
    /// The enum name is used directly as the column name in the generated filter.
    /// </summary>
    public SmartPlaylistTarget Target = SmartPlaylistTarget.ALBUM_NAME;
    public SmartPlaylistOperatorType Operator = SmartPlaylistOperatorType.Included;
    public string Value = "";
    /// <summary>
    /// 分析結果を使ったランダム規則の場合のシード情報
    /// </summary>
    public Int32 RandomSeed = 0;
    public SmartPlaylistDateUnit DateUnit = SmartPlaylistDateUnit.Day;
  }

  public static class SmartPlaylistFunction
  {
    private static DateTime Today
    {
      get { return _Today; }
    }
    /// <summary>
    /// Computed once when the class is first used and kept for the life of the process, so every
    /// relative date rule measures from that same day.
    /// </summary>
    private static DateTime _Today = DateTime.Today.ToUniversalTime();

    /// <summary>
    /// Returns one filter clause, or an empty string when the rule produces no condition. Parsing
    /// errors in the rule value are thrown to the caller.
    /// </summary>
    public static string GenFilterString(SmartPlaylistRuleRecord rec)
    {
      string left = rec.Target.ToString();
      string right = rec.Value;
      SmartPlaylistOperatorType oper = rec.Operator;
      string retString = "";
      bool isTextValue = false;

      switch (rec.Target)
      {
        case SmartPlaylistTarget.ALBUM_NAME:
        case SmartPlaylistTarget.ARTIST_NAME:
        case SmartPlaylistTarget.GENRE_NAME:
        case SmartPlaylistTarget.PUBLISHER:
        case SmartPlaylistTarget.DESCRIPTION:
        case SmartPlaylistTarget.WRITER_NAME:
        case SmartPlaylistTarget.COMPOSER_NAME:
          isTextValue = true;
          break;
        case SmartPlaylistTarget.ENC_TYPE:
          if (oper == SmartPlaylistOperatorType.Included
              || oper == SmartPlaylistOperatorType.NotIncluded)
          {
            // Contains checks become a like pattern with % on both sides; other operators compare
            // against the quoted, escaped value.
            right = string.Format("'%{0}%'", TableUtilitiy.dbEsc(right, true));
          }
          else
          {
            right = string.Format("'{0}'", TableUtilitiy.dbEsc(right, false));
          }
          break;
        case SmartPlaylistTarget.YEAR:
          // Pads the YEAR column to four characters in the expression, so it compares like the
          // padded value.
          left = "(IIF( LEN(YEAR)<4, SUBSTRING('0000', 1, 4-LEN(YEAR)) + YEAR, YEAR))";
          string value = right;
          if (false == String.IsNullOrEmpty(right) && right.Length < 4)
          {
            int padCount = 4 - right.Length;
            // For "85", padCount is 2, so the format is "{0:D2}", which yields "00" and gives the
            // value "0085".
            String formatStr = "{" + String.Format("{0}", String.Format("0:D{0}", padCount)) + "}";
            value = String.Format(formatStr, 0) + right;
          }
          if (oper == SmartPlaylistOperatorType.Included
              || oper == SmartPlaylistOperatorType.NotIncluded)
          {
            right = string.Format("'%{0}%'", TableUtilitiy.dbEsc(value, true));
          }
          else
          {
            right = string.Format("'{0}'", TableUtilitiy.dbEsc(value, false));
          }
          break;
        case SmartPlaylistTarget.ALBUM_TRACK:
        case SmartPlaylistTarget.DURATION:
        case SmartPlaylistTarget.SAMPLE_RATE:
        case SmartPlaylistTarget.USER_RATING:
          // 数値であることを確認する
          int.Parse(right);
          break;
        case SmartPlaylistTarget.FILE_SIZE:
          double wgokCount = double.Parse(right);
          // The value is multiplied by 1024 * 1024 and truncated, so "1.5" becomes 1572864.
          long dump = (long)(wgokCount * 1024 * 1024);
          right = dump.ToString();
          break;
        case SmartPlaylistTarget.BIT_RATE:
          {
            // The value is multiplied by 1000 and each number covers a range of 1000: "128"
            // matches 128000 to 128999 for Equal, and Bigger means above 128999. Any other
            // operator returns an empty string.
            int bSec = int.Parse(right) * 1000;
            right = bSec.ToString();
            switch (oper)
            {
              case SmartPlaylistOperatorType.Equal:
                retString = string.Format("({0} >= {1} and {2} <= {3})", left, bSec, left, bSec + 999);
                break;
              case SmartPlaylistOperatorType.NotEqual:
                retString = string.Format("({0} < {1} or {2} > {3})", left, bSec, left, bSec + 999);
                break;
              case SmartPlaylistOperatorType.Bigger:
                retString = string.Format("({0} > {1})", left, bSec + 999);
                break;
              case SmartPlaylistOperatorType.Smaller:
                retString = string.Format("({0} < {1})", left, bSec);
                break;
            }
            return retString;
          }
        case SmartPlaylistTarget.CREATED:
        case SmartPlaylistTarget.FILE_CREATE_DATE:
          DateTime utcMin;
          switch (oper)
          {
            case SmartPlaylistOperatorType.Equal:
            case SmartPlaylistOperatorType.NotEqual:
              DateTime tmp = DateTime.Parse(right);
              utcMin = tmp.ToUniversalTime();
              // Equal matches a one-day window from the parsed date, converted to UTC, up to the
              // next day; NotEqual wraps the same window in not().
              retString = string.Format("'{1}'<={0} and {0}<'{2}'",
                left,
                TableUtilitiy.DateTimeStr(utcMin),
                TableUtilitiy.DateTimeStr(utcMin.Add(new TimeSpan(1, 0, 0, 0)))
              );
              if (oper == SmartPlaylistOperatorType.NotEqual)
              {
                retString = string.Format("not({0})", retString);
              }
              return retString;
            case SmartPlaylistOperatorType.Within:
            case SmartPlaylistOperatorType.NotWithin:
              int dayCount;
              switch (rec.DateUnit)
              {
                case SmartPlaylistDateUnit.Day:
                  dayCount = int.Parse(right);
                  if (SmartPlaylistDefines.MaxDaysCount < dayCount)
                  {
                    dayCount = SmartPlaylistDefines.MaxDaysCount;
                  }
                  break;
                case SmartPlaylistDateUnit.Week:
                  int weekCount = int.Parse(right);
                  if( SmartPlaylistDefines.MaxWeeksCount < weekCount )
                  {
                    weekCount = SmartPlaylistDefines.MaxWeeksCount;
                  }
                  // Weeks are converted to days, so 2 weeks gives 14.
                  dayCount = weekCount * 7;
                  break;
                case SmartPlaylistDateUnit.Month:
                  int monthCount = int.Parse(right);
                  if (SmartPlaylistDefines.MaxDaysCount < monthCount)
                  {
                    monthCount = SmartPlaylistDefines.MaxDaysCount;
                  }
                  DateTime TODAY = Today;
                  DateTime beginDate = TODAY.AddMonths(-monthCount);
                  // Months become the exact number of days between today and the same date
                  // monthCount months earlier.
                  System.TimeSpan diff = Today - beginDate;
                  dayCount = diff.Days;
                  break;
                default:
                  dayCount = 0;
                  break;
              }
              // The day count is reduced by one so that the current day counts as the first: 7
              // days gives a cutoff 6 days before Today. A count of 0 or less yields no condition.
              --dayCount;
              if (dayCount < 0)
              {
                return "";
              }
              utcMin = Today.Subtract(new System.TimeSpan(dayCount, 0, 0, 0)).ToUniversalTime();
              break;
            default:
              // Other operators, such as After and Before, compare against the parsed absolute
              // date converted to UTC.
              utcMin = DateTime.Parse(right).ToUniversalTime();
              break;
          }
          
          right = string.Format("'{0}'", TableUtilitiy.DateTimeStr(utcMin));
          break;
        case SmartPlaylistTarget.AnalyzedResult:
          {
            SmartPlaylistSelectableValue rVal;
            // The rule value must be an enum member name, or Enum.Parse throws. Names without a
            // case below produce an empty string.
            parseEnum<SmartPlaylistSelectableValue>(out rVal, rec.Value);
            switch (rVal)
            {
              case SmartPlaylistSelectableValue.Comfort:
                retString = TableUtilitiy.GenSomFilter(1.6, -3.2, 1.2);
                break;
              case SmartPlaylistSelectableValue.Hard:
                retString = TableUtilitiy.GenSomFilter(-1.3, 1.3, 1.1);
                break;
              case SmartPlaylistSelectableValue.HighSpeed:
                retString = TableUtilitiy.GenSomFilter(-0.4, -1.1, 1.0);
                break;
              case SmartPlaylistSelectableValue.Melancholy:
                retString = TableUtilitiy.GenSomFilter(1.2, -1.3, 1.0);
                break;
              case SmartPlaylistSelectableValue.Picnic:
                retString = TableUtilitiy.GenSomFilter(-1.6, 0.0, 1.2);
                break;
              case SmartPlaylistSelectableValue.Pirty:
                retString = TableUtilitiy.GenSomFilter(0.5, 1.5, 1.2);
                break;
              case SmartPlaylistSelectableValue.Pop:
                retString = TableUtilitiy.GenSomFilter(0.4, -0.2, 1.0);
                break;
              case SmartPlaylistSelectableValue.SlowSpeed:
                retString = TableUtilitiy.GenSomFilter(0.5, -1.5, 0.9);
                break;
            }
          }
          return retString;
        default:
          // Any other target is converted to a string in the expression and compared as text.
          left = string.Format("Convert( {0}, 'System.String' )", rec.Target.ToString());
          isTextValue = true;
          break;
      }

      if (isTextValue)
      {
        if (string.IsNullOrEmpty(right))
        {
          switch (oper)
          {
            case SmartPlaylistOperatorType.Included:
              // An empty value with Included compares against a freshly generated GUID, a value no
              // row is expected to hold.
              retString = string.Format("{0} = '{1}'", left, System.Guid.NewGuid().ToString());
              break;
            case SmartPlaylistOperatorType.NotIncluded:
              // An empty value with NotIncluded produces no condition, and the caller drops empty
              // clauses.
              retString = string.Empty;
              break;
            case SmartPlaylistOperatorType.Equal:
              retString = string.Format("{0} = '{1}'", left, right);
              break;
            case SmartPlaylistOperatorType.NotEqual:
              retString = string.Format("{0} <> '{1}'", left, right);
              break;
          }
          return retString;
        }
        else
        {
          if (oper == SmartPlaylistOperatorType.Included
              || oper == SmartPlaylistOperatorType.NotIncluded)
          {
            right = string.Format("'%{0}%'", TableUtilitiy.dbEsc(right, true));
          }
          else
          {
            right = string.Format("'{0}'", TableUtilitiy.dbEsc(right, false));
          }
        }
      }

      switch (oper)
      {
        case SmartPlaylistOperatorType.Included:
          retString = string.Format("{0} like {1}", left, right);
          break;
        case SmartPlaylistOperatorType.NotIncluded:
          retString = string.Format("not({0} like {1})", left, right);
          break;
        case SmartPlaylistOperatorType.Equal:
          retString = string.Format("{0} = {1}", left, right);
          break;
        case SmartPlaylistOperatorType.NotEqual:
          retString = string.Format("{0} <> {1}", left, right);
          break;
        case SmartPlaylistOperatorType.Bigger:
        case SmartPlaylistOperatorType.After:
        case SmartPlaylistOperatorType.Within:
          // Within keeps dates after the cutoff, and NotWithin keeps those at or before it;
          // operators not listed give an empty string.
          retString = string.Format("{0} > {1}", left, right);
          break;
        case SmartPlaylistOperatorType.Smaller:
        case SmartPlaylistOperatorType.Before:
          retString = string.Format("{0} < {1}", left, right);
          break;
        case SmartPlaylistOperatorType.NotWithin:
          retString = string.Format("{0} <= {1}", left, right);
          break;
      }

      return retString;
    }

    /// <summary>
    /// Each enabled rule that yields a non-empty clause is wrapped in parentheses, so two rules
    /// under AND give "(A) and (B)". Rules that throw are dropped silently, and with UseRules off
    /// the filter is empty.
    /// </summary>
    public static string GenFilterString(SmartPlaylistProperty prop)
    {
      if (false == prop.UseRules)
      {
        return "";
      }

      List<string> filterStrList = new List<string>();
      foreach (SmartPlaylistRuleRecord rec in prop.Rules)
      {
        if (rec.UseCondition)
        {
          string tmp = string.Empty;
          try
          {
            tmp = GenFilterString(rec).Trim();
          }
          catch (Exception)
          {
            tmp = string.Empty;
          }
          if (string.Empty != tmp)
          {
            filterStrList.Add(string.Format("({0})", tmp));
          }
        }
      }
      string boolOper = " and ";
      if (prop.OrMatch)
      {
        boolOper = " or ";
      }
      string ret = string.Join(boolOper, filterStrList.ToArray());
      return ret;
    }
    public static string GenSortString(SmartPlaylistProperty prop)
    {
      string sortOrder = string.Empty;
      switch (prop.SortOrder)
      {
        case SmartPlaylistSortOrderType.ALBUM_NAME:
          if (prop.SortOrderReverce)
          {
            sortOrder = "ALBUM_NAME desc, ALBUM_TRACK desc";
          }
          else
          {
            sortOrder = "ALBUM_NAME, ALBUM_TRACK";
          }
          break;
        case SmartPlaylistSortOrderType.ARTIST_NAME:
        case SmartPlaylistSortOrderType.GENRE_NAME:
        case SmartPlaylistSortOrderType.YEAR:
        case SmartPlaylistSortOrderType.CREATED:
          sortOrder = prop.SortOrder.ToString();
          if (prop.SortOrderReverce)
          {
            sortOrder += " desc";
          }
          break;
        case SmartPlaylistSortOrderType.USER_RATING:
          sortOrder = prop.SortOrder.ToString();
          // Rating sorts descending by default, and the reverse flag makes it ascending.
          if (false == prop.SortOrderReverce)
          {
            sortOrder += " desc";
          }
          break;
        case SmartPlaylistSortOrderType.Random:
          sortOrder = GenRandomSortOrder( prop.RandomSeed );
          break;
        case SmartPlaylistSortOrderType.None:
        default:
          break;
      }
      return sortOrder;
    }
    static void swap<T>( ref T a, ref T b )
    {
      T tmp = a;
      a = b;
      b = tmp;
    }
    static T parseEnum<T>(out T rVal, string sVal)
    {
      rVal = (T)Enum.Parse(typeof(T), sVal);
      return rVal;
    }
    /// <summary>
    /// ランダム順ソート文字列を得る
    /// </summary>
    /// <param name="seed">乱数素</param>
    /// <returns>ソート文字列</returns>
    public static string GenRandomSortOrder( int seed)
    {
      // Swaps each of the first four entries with a randomly chosen index and formats those four
      // numbers as column names; for example, 5, 12, 30, 1 gives "_SONG_ID_05, _SONG_ID_12,
      // _SONG_ID_30, _SONG_ID_01". A given seed always yields the same sequence from Random, so a
      // playlist keeps its random order.
      int[] spec = {
          1, 2, 3, 4, 5, 6, 7, 8, 10,
          11, 12, 13, 15, 16, 17, 18, 20,
          21, 22, 23, 25, 26, 27, 28, 29,
          30, 31, 32, 33, 34, 35, 36 };
      Random rnd = new Random( seed );
      for (int i = 0; i < 4; ++i ) 
      {
        swap<int>( ref spec[i], ref spec[rnd.Next(spec.Length)] );
      }
      string[] dump = new string[4];
      for ( int i = 0; i < 4; ++i )
      {
        dump[i] = string.Format("_SONG_ID_{0:D02}", spec[i]);
      }
      return string.Join( ", ", dump );
    }

    public static string ToString(SmartPlaylistProperty prop)
    {
      string str = string.Empty;
      using (System.IO.StringWriter wr = new System.IO.StringWriter())
      {
        XmlSerializer ser = new XmlSerializer( typeof( SmartPlaylistProperty ) );
        ser.Serialize(wr, prop);
        wr.Flush();
        wr.Close();
        str = wr.ToString();
      }
      return str;
    }

    public static SmartPlaylistProperty FromString(string sProp)
    {
      SmartPlaylistProperty retVal = null;
      using (System.IO.StringReader rd = new System.IO.StringReader(sProp))
      {
        System.Xml.XmlReaderSettings sett = new System.Xml.XmlReaderSettings();
        // Whitespace is kept, so leading or trailing spaces in string values survive the round
        // trip.
        sett.IgnoreWhitespace = false;
        using (System.Xml.XmlReader xmlRd = System.Xml.XmlReader.Create(rd, sett))
        {

          XmlSerializer ser = new XmlSerializer(typeof(SmartPlaylistProperty));
          retVal = (SmartPlaylistProperty)ser.Deserialize(xmlRd);
        }
      }
      return retVal;
    }

  }
}
