using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Zalnodor.Utility.Controls
{
	/// <summary>
	/// UserEventListBox
	/// </summary>
	public class UserEventListBox : ListBox
	{
		#region public events

		/// <summary>
		/// ユーザ起因によるSelectedIndexChageイベントです。
		/// </summary>
		[Description( "ユーザ起因によるSelectedIndexChageイベントです。" )]
		public event System.EventHandler SelectedIndexChangedByUser;

		/// <summary>
		/// ユーザ起因によるSelectedValueChageイベントです。
		/// </summary>
		[Description( "ユーザ起因によるSelectedIndexChageイベントです。" )]
		public event System.EventHandler SelectedValueChangedByUser;
		#endregion

		#region private members
		///<summary>
		///イベント発生数
		///</summary>
		protected Stack<bool> _stackUserEvents = new Stack<bool>();
		///<summary>
		///User起因のイベントかどうか.
		///</summary>
		protected bool _bUserEvent = false;
		#endregion

		#region public members

		/// <summary>
		/// 現在のイベントがユーザイベントに起因するかを返します。
		/// </summary>
		[Description("現在のイベントがユーザイベントに起因するかを返します。")]
		[Browsable(false)]
		public bool IsUserEvent
		{
			get
			{
				// False outside any selection-change call.
				bool bUser = false;
				if ( 0 < _stackUserEvents.Count )
					bUser = _stackUserEvents.Peek();
				return bUser;
			}
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Processes Windows messages.
		/// Set _bUserEvent true. Reset false, finalize.
		/// </summary>
		/// <param name="m">
		///  Message
		/// </param>
		protected override void WmReflectCommand( ref Message m )
		{
			// True only while a reflected notification from the native control is handled.
			// Selection set from code reaches OnSelectedIndexChanged with the flag false.
			_bUserEvent = true;
			try
			{
				base.WmReflectCommand( ref m );
			}
			finally
			{
				_bUserEvent = false;
			}
		}

		/// <summary>
		/// Push _bUserEvent.
		/// Set false, base raise(). Pop the pushed value.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnSelectedIndexChanged( System.EventArgs e )
		{
			// The flag moves onto a stack and is cleared, so a handler that changes the selection
			// from code raises a nested change that is not user-caused. Pop restores the outer
			// value.
			_stackUserEvents.Push( _bUserEvent );
			_bUserEvent = false;
			try
			{
				// The by-user event is raised before the ordinary one.
				if ( IsUserEvent )
					OnSelectedIndexChangedByUser( e );

				base.OnSelectedIndexChanged( e );
			}
			finally
			{
				_stackUserEvents.Pop();
			}
		}

		/// <summary>
		/// base raise.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnSelectedValueChanged( System.EventArgs e )
		{
			// Nothing is pushed here, so a value change counts as user-caused only when it is
			// raised inside an OnSelectedIndexChanged whose pushed value is true.
			if ( IsUserEvent )
				OnSelectedValueChangedByUser( e );

			base.OnSelectedValueChanged( e );
		}

		///<summary>
		///SelectedIndexChagedイベントを発生させます。
		///</summary>
		protected virtual void OnSelectedIndexChangedByUser( EventArgs e )
		{
			if ( SelectedIndexChangedByUser != null )
				SelectedIndexChangedByUser( this, e );
		}

		///<summary>
		///SelectedValueChagedイベントを発生させます。
		///</summary>
		protected virtual void OnSelectedValueChangedByUser( EventArgs e )
		{
			if ( SelectedValueChangedByUser != null )
				SelectedValueChangedByUser( this, e );
		}

		#endregion
	}
}
