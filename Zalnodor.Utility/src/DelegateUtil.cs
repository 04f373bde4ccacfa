/*
 * Builds typed delegates over a property's getter or setter, or an event's add or remove accessor,
 * found by name through reflection, so the member can be called later without more reflection.
 * Each method takes either an instance, binding the delegate to it, or a Type, binding to the
 * static member, and all four resolve the target the same way.
 */
using System;
using System.Reflection;

namespace Zalnodor.Utility
{
	/// <summary>
	/// あるオブジェクトを動的に操作する、基本はリフレクションを使用する。
	/// 他オブジェクトと共通する機能を静的に提供する。
	/// </summary>
	public static class DelegateUtil
    {
		/// <summary>
		/// 対象オブジェクトのプロパティにアクセスするデリゲートを作成
		/// </summary>
		/// <typeparam name="T">プロパティの型</typeparam>
		/// <param name="target">対象オブジェクトのインスタンス(staticの場合はType)</param>
		/// <param name="propName">対象オブジェクトのプロパティ名</param>
		/// <returns>プロパティのスロット取得デリゲート</returns>
		public static FunctionDelegate<T> GetPropertyGetDelegate<T>(object target, string propName)
        {
            // A Type argument means a static member, so the delegate is created with a null
            // target; any other object supplies its own runtime type.
            Type t = target as Type;
            if (t != null)
                target = null;
            else
                t = target.GetType();
            // Only public properties are found; if none has this name, pi is null and the next
            // line throws.
            PropertyInfo pi = t.GetProperty(propName);
            // T must fit the property type, for a string property string, or CreateDelegate
            // throws.
            return (FunctionDelegate<T>)Delegate.CreateDelegate(typeof(FunctionDelegate<T>), target, pi.GetGetMethod());
        }

		/// <summary>
		/// 対象オブジェクトのプロパティにセットするデリゲートを作成
		/// </summary>
		/// <typeparam name="T">プロパティの型</typeparam>
		/// <param name="target">対象オブジェクトのインスタンス(staticの場合はType)</param>
		/// <param name="propName">対象オブジェクトのプロパティ名</param>
		/// <returns>プロパティのスロット設定デリゲート</returns>
		public static SubDelegate<T> GetPropertySetDelegate<T>(object target, string propName)
        {
            Type t = target as Type;
            if (t != null)
                target = null;
            else
                t = target.GetType();
            PropertyInfo pi = t.GetProperty(propName);
            // GetSetMethod returns only a public setter, so a read-only property gives null here.
            return (SubDelegate<T>)Delegate.CreateDelegate(typeof(SubDelegate<T>), target, pi.GetSetMethod());
        }

		/// <summary>
		/// 対象オブジェクトのイベントにハンドラを追加するデリゲートを作成
		/// </summary>
		/// <typeparam name="T">イベントハンドラのデリゲート型</typeparam>
		/// <param name="target">対象オブジェクトのインスタンス(staticの場合はType)</param>
		/// <param name="eventName">対象オブジェクトのイベント名</param>
		/// <returns>イベントハンドラ追加デリゲート</returns>
		public static SubDelegate<T> GetEventAddDelegate<T>(object target, string eventName)
        {
            Type t = target as Type;
            if (t != null)
                target = null;
            else
                t = target.GetType();
            EventInfo ei = t.GetEvent(eventName);
            // Calling the result with a handler subscribes it:
            // GetEventAddDelegate<EventHandler>(button, "Click") returns a delegate that, given h,
            // does button.Click += h.
            return (SubDelegate<T>)Delegate.CreateDelegate(typeof(SubDelegate<T>), target, ei.GetAddMethod());
        }

		/// <summary>
		/// 対象オブジェクトのイベントからハンドラを削除するデリゲートを作成
		/// </summary>
		/// <typeparam name="T">イベントハンドラのデリゲート型</typeparam>
		/// <param name="target">対象オブジェクトのインスタンス(staticの場合はType)</param>
		/// <param name="eventName">対象オブジェクトのイベント名</param>
		/// <returns>イベントハンドラ削除デリゲート</returns>
		public static SubDelegate<T> GetEventRemoveDelegate<T>(object target, string eventName)
        {
            Type t = target as Type;
            if (t != null)
                target = null;
            else
                t = target.GetType();
            EventInfo ei = t.GetEvent(eventName);
            return (SubDelegate<T>)Delegate.CreateDelegate(typeof(SubDelegate<T>), target, ei.GetRemoveMethod());
        }
    }
}
