namespace Zalnodor.Utility
{
	/// <summary>
	/// クロスフェード関係ユーティリティ関数
	/// </summary>
	public class CrossfadeUtility {
		
		/// <summary>
		/// クロスフェード対象機種か
		/// 
		/// 08と09MAR対象
		/// </summary>
		/// <param name="modelName">機種名</param>
		/// <param name="modelType">車種コード</param>
		/// <returns>
		/// true ：対象機種
		/// false ：対象外
		/// </returns>
		public static bool IsAvailableModel(string modelName, string modelType) {
			// Only modelType decides the result. The match is exact and case-sensitive, so "8" or
			// "09mar" returns false.
			if (modelType == "08" || modelType == "09MAR")
				return true;

			return false;
		}
	}
}
