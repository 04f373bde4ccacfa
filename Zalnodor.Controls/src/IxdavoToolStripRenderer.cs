/*
 * Paints the application's tool strips, menus and buttons by choosing a drawing path from the
 * runtime type name or item name of what is being rendered. Header strips get a vertical
 * three-colour gradient that depends on IsActive, and named search-bar items on a plain ToolStrip
 * get thin borders. State-specific images on the custom buttons replace the usual item image. Text
 * colour and menu-item background both come from IsSelectedMenuItem, so white text always sits on
 * the blue selection gradient. The three colour fields are fixed defaults shared by the
 * background, separator and border overrides.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
	public class IxdavoToolStripRenderer : System.Windows.Forms.ToolStripRenderer
	{
		protected override void OnRenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs e)
		{
			// The match is on the exact short type name, so a subclass of IxdavoHeaderStrip with a
			// different name is not matched and falls through to the plain _menuBackColor fill at
			// the end.
			if (e.ToolStrip.GetType().Name.Equals("IxdavoHeaderStrip"))
			{
				IxdavoHeaderStrip targetToolStrip = (IxdavoHeaderStrip)e.ToolStrip;
				if (targetToolStrip.IsActive == true)
				{
					// The two White arguments are replaced by InterpolationColors; the middle
					// colour peaks 30% of the way down, so on a strip 30 pixels high it is
					// strongest at row 9.
					using (LinearGradientBrush brush = new LinearGradientBrush(e.AffectedBounds, Color.White, Color.White, LinearGradientMode.Vertical))
					{
						// Create a color blend.
						ColorBlend blend = new ColorBlend();

						// Create the Colors array, and give it some colors.
						blend.Colors = new Color[] { Color.FromArgb(219, 180, 201), Color.FromArgb(193, 32, 95), Color.FromArgb(237, 202, 222) };

						// Create the Positions array, and tell the blend how to distribute the color in the gradient.
						blend.Positions = new float[] { 0f, 0.30f, 1.0f };

						// Apply the colors and positions to the brush.
						brush.InterpolationColors = blend;


						e.Graphics.FillRectangle(brush, e.AffectedBounds);
					}
				}
				else
				{
					// Same fill as the active branch, but with the peak at the vertical centre;
					// the try/finally disposes the brush just as a using block would.
					LinearGradientBrush brush = new LinearGradientBrush(e.AffectedBounds, Color.White, Color.White, LinearGradientMode.Vertical);
					try
					{
						// Create a color blend.
						ColorBlend blend = new ColorBlend();

						// Create the Colors array, and give it some colors.
						blend.Colors = new Color[] { Color.FromArgb(255, 255, 255), Color.FromArgb(216, 225, 236), Color.FromArgb(255, 255, 255) };

						// Create the Positions array, and tell the blend how to distribute the color in the gradient.
						blend.Positions = new float[] { 0f, 0.5f, 1.0f };

						// Apply the colors and positions to the brush.
						brush.InterpolationColors = blend;

						// Fill the ToolStrip
						e.Graphics.FillRectangle(brush, e.AffectedBounds);
					}
					finally
					{
						if (brush != null)
						{
							brush.Dispose();
						}
					}
				}
			}
			else if (e.ToolStrip.GetType().Name.Equals("IxdavoStatusStrip"))
			{
				e.Graphics.FillRectangle(Brushes.White, e.AffectedBounds);
			}
			else if (e.ToolStrip.GetType().Name.Equals("MenuStrip"))
			{
				e.Graphics.FillRectangle(Brushes.White, e.AffectedBounds);
			}
			else if (e.ToolStrip.GetType().Name.Equals("ToolStrip"))
			{
				e.Graphics.FillRectangle(Brushes.White, e.AffectedBounds);
				if (e.ToolStrip.BackgroundImage != null) {
					// The background image is drawn into a fixed 273 by 46 area at the strip's
					// origin, so it is scaled to that size whatever its own dimensions.
					e.Graphics.DrawImage(e.ToolStrip.BackgroundImage, new Rectangle(0, 0, 273, 46));
				}

				// Graphics.DrawLine is not displayed at high resolution.
				// DrawLine is used at other resolutions, and DrawLines at high resolution.

				// SearchWord Background
				if (e.ToolStrip.Items.ContainsKey("searchBar_SearchText"))
				{
					// Every search-bar border uses a fixed top of 10 and height of 24, so it spans
					// rows 10 to 34 whatever the item's own height; only the item's X and Width
					// are taken from its bounds.
					ToolStripItem item = e.ToolStrip.Items["searchBar_SearchText"];

					if (item.Visible.Equals(true))
					{
						using (Pen pen = new Pen(this._borderColor))
						{
							Rectangle rect = new Rectangle(item.Bounds.X, 10, item.Bounds.Width, 24);
							// Only the top and bottom edges are drawn here; the side edges of this
							// box come from the neighbouring items' borders.
							e.Graphics.DrawLine(pen, new Point(rect.X, rect.Y), new Point(rect.X + rect.Width, rect.Y));
							e.Graphics.DrawLine(pen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));
						}
					}
				}

				// Search DeleteButton Background
				if (e.ToolStrip.Items.ContainsKey("searchBar_DeleteButton"))
				{
					// Unlike the other three search items, this border is drawn even when the
					// button is hidden.
					ToolStripItem item = e.ToolStrip.Items["searchBar_DeleteButton"];

					using (Pen pen = new Pen(this._borderColor))
					{
						Rectangle rect = new Rectangle(item.Bounds.X, 10, item.Bounds.Width, 24);

						// An open path whose left corners are cut by 2 pixels; for X 100 and Width
						// 20 it runs (120,10), (102,10), (100,12), (100,32), (102,34), (120,34).
						Point[] points = { 
												new Point(rect.X + rect.Width, rect.Y),
												new Point(rect.X + 2, rect.Y),
												new Point(rect.X, rect.Y + 2),
												new Point(rect.X, rect.Y + rect.Height - 2),
												new Point(rect.X + 2, rect.Y + rect.Height),
												new Point(rect.X + rect.Width, rect.Y + rect.Height)
											};
						e.Graphics.DrawLines(pen, points);
					}
				}

				// SelectFavariteLabel Background
				if (e.ToolStrip.Items.ContainsKey("searchBar_SearchFavariteLabel"))
				{
					ToolStripItem item = e.ToolStrip.Items["searchBar_SearchFavariteLabel"];

					if (item.Visible == true)
					{
						using (Pen pen = new Pen(this._borderColor))
						{
							Rectangle rect = new Rectangle(item.Bounds.X, 10, item.Bounds.Width, 24);
							e.Graphics.DrawLine(pen, new Point(rect.X, rect.Y), new Point(rect.X + rect.Width, rect.Y));
							e.Graphics.DrawLine(pen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));
						}
					}
				}

				// Search SelectItemList Background
				if (e.ToolStrip.Items.ContainsKey("searchBar_SelectItemList"))
				{
					ToolStripItem item = e.ToolStrip.Items["searchBar_SelectItemList"];

					if (item.Visible == true)
					{
						using (Pen pen = new Pen(this._borderColor))
						{
							Rectangle rect = new Rectangle(item.Bounds.X, 10, item.Bounds.Width, 24);

							// Mirror of the delete-button path, with the cut corners on the right
							// and the left side left open.
							Point[] points = { 
												new Point(rect.X, rect.Y),
												new Point(rect.X + rect.Width - 2, rect.Y),
												new Point(rect.X + rect.Width, rect.Y + 2),
												new Point(rect.X + rect.Width, rect.Y + rect.Height - 2),
												new Point(rect.X + rect.Width - 2, rect.Y + rect.Height),
												new Point(rect.X, rect.Y + rect.Height)
											};
							e.Graphics.DrawLines(pen, points);
						}
					}
				}
			}
			else
			{
				// Every strip whose type name matched none of the cases above, including drop-down
				// and context menus, gets a solid _menuBackColor fill.
				using (SolidBrush brush = new SolidBrush(this._menuBackColor))
				{
					e.Graphics.FillRectangle(brush, e.AffectedBounds);
				}
			}
			base.OnRenderToolStripBackground(e);
		}

		protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
		{
			// Image choice checks disabled first, then pressed, then hovered, then normal; if the
			// chosen state image is null, nothing is drawn and the item's own Image is not used
			// instead.
			if (e.Item.GetType().Name.Equals("IxdavoToolStripButton"))
			{
				IxdavoToolStripButton button = (IxdavoToolStripButton)e.Item;

				if (e.Item.Enabled.Equals(false))
				{
					if (button.InactiveButtonImage != null)
					{
						// A fully transparent background colour is passed, so the disabled image
						// is drawn greyed with nothing painted behind it.
						ControlPaint.DrawImageDisabled(e.Graphics, button.InactiveButtonImage, e.ImageRectangle.X, e.ImageRectangle.Y, Color.FromArgb(0, 0, 0, 0));
					}
				}
				else if (e.Item.Pressed == true)
				{
					if (button.PressedButtonImage != null)
					{
						e.Graphics.DrawImage(button.PressedButtonImage, e.ImageRectangle);
					}
				}
				else if (e.Item.Selected)
				{
					if (button.HoverButtonImage != null)
					{
						e.Graphics.DrawImage(button.HoverButtonImage, e.ImageRectangle);
					}
				}
				else
				{
					if (button.NormalButtonImage != null)
					{
						e.Graphics.DrawImage(button.NormalButtonImage, e.ImageRectangle);
					}
				}
			}
			else
			{
				base.OnRenderItemImage(e);
			}
		}

		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			if (e.Item.Name == "headerStrip_Library_Label" || e.Item.Name == "headerStrip_Target_Label")
			{
				// This cast assumes both label names exist only on a IxdavoHeaderStrip; an item
				// with either name on any other owner throws InvalidCastException.
				if (((IxdavoHeaderStrip)e.Item.Owner).IsActive == true)
				{
					e.TextColor = Color.White;
				}
				else
				{
					e.TextColor = Color.Black;
				}
			}
			else
			{
				// This uses the same test as OnRenderMenuItemBackground, so text turns white
				// exactly where the selection gradient is painted.
				bool selected = this.IsSelectedMenuItem(e.Item);
				if (selected)
				{
					e.TextColor = Color.White;
				}
				else
				{
					e.TextColor = Color.Black;
				}
			}

			base.OnRenderItemText(e);
		}

		protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
		{
			// ToolStripRenderer draws no check mark of its own on Mono.
			if (e.Image == null)
				ControlPaint.DrawMenuGlyph(e.Graphics, e.ImageRectangle, MenuGlyph.Checkmark);
			else
				base.OnRenderItemCheck(e);
		}

		/// <summary>
		/// The line sits at half the item height using integer division, so a 7-pixel separator
		/// draws at row 3; it starts at x 30 and runs to the item's full width.
		/// </summary>
		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			// Half of the item height
			int height = e.Item.Bounds.Height / 2;

			// Start point of the line
			Point p1 = new Point(30, height);

			// End point of the line
			Point p2 = new Point(e.Item.Bounds.Width, height);

			using (Pen p = new Pen(this._menuBorderColor))
			{
				e.Graphics.DrawLine(p, p1, p2);
			}

			base.OnRenderSeparator(e);
		}

		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			bool selected = this.IsSelectedMenuItem(e.Item);

			if (selected)
			{
				Rectangle r = new Rectangle(0, 0, e.Item.Bounds.Width, e.Item.Bounds.Height);
				// The fill starts 2 pixels in and is 3 pixels narrower and 1 shorter than the
				// item; for a 100 by 22 item it covers x 2 to 98 and rows 0 to 20, with a white
				// outline over the same area.
				using (LinearGradientBrush brush = new LinearGradientBrush(r, Color.FromArgb(89, 120, 150), Color.FromArgb(161, 186, 224), LinearGradientMode.Horizontal))
				{
					e.Graphics.FillRectangle(brush, 2, 0, r.Width - 3, r.Height - 1);
					e.Graphics.DrawRectangle(Pens.White, 2, 0, e.Item.Width - 3, e.Item.Height - 1);
				}
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(this._menuBackColor))
				{
					e.Graphics.FillRectangle(brush, e.Item.Bounds);
				}
			}

			base.OnRenderMenuItemBackground(e);
		}

		protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// Here the state order is pressed, hovered, disabled, then normal, and a missing state
			// image leaves the item's own Image in place rather than drawing nothing.
			if (e.Item.GetType().Name.Equals("IxdavoToolStripSpitButton"))
			{
				System.Drawing.Image buttonImage = e.Item.Image;

				IxdavoToolStripSpitButton button = (IxdavoToolStripSpitButton)e.Item;

				if (e.Item.Pressed)
				{
					if (button.PressedButtonImage != null)
					{
						buttonImage = button.PressedButtonImage;
					}
				}
				else if (e.Item.Selected)
				{
					if (button.HoverButtonImage != null)
					{
						buttonImage = button.HoverButtonImage;
					}
				}
				else if (e.Item.Enabled.Equals(false))
				{
					if (button.InactiveButtonImage != null)
					{
						buttonImage = button.InactiveButtonImage;
					}
				}
				else
				{
					if (button.NormalButtonImage != null)
					{
						buttonImage = button.NormalButtonImage;
					}
				}

				if (buttonImage != null)
				{
					// Centres the image vertically with halving shifts: an item 24 high with a
					// 16-high image gives y = 12 - 8 = 4; the image is always drawn at x 0.
					int y = (e.Item.Height >> 1) - (buttonImage.Height >> 1);
					Rectangle imgRectangle = new Rectangle(0, y, buttonImage.Width, buttonImage.Height);
					e.Graphics.DrawImage(buttonImage, imgRectangle);
				}
			}
			base.OnRenderSplitButtonBackground(e);
		}

		protected override void OnRenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs e)
		{
			string typeName = e.ToolStrip.GetType().Name;

			if (e.ToolStrip.GetType().Name.Equals("IxdavoHeaderStrip"))
			{
				using (Pen p = new Pen(this._borderColor))
				{
					// Width and height are reduced by 1 so the right and bottom edges of the
					// outline fall inside the affected bounds.
					e.Graphics.DrawRectangle(p, new Rectangle(0, 0, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1));
				}
			}
			else if (e.ToolStrip.GetType().Name.Equals("ToolStripDropDownMenu")) {
				// Drop-down and context menus share _menuBorderColor, while header strips use the
				// lighter _borderColor.
				using (Pen p = new Pen(this._menuBorderColor))
				{
					e.Graphics.DrawRectangle(p, new Rectangle(0, 0, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1));
				}
			}
			else if (e.ToolStrip.GetType().Name.Equals("ContextMenuStrip"))
			{
				using (Pen p = new Pen(this._menuBorderColor))
				{
					e.Graphics.DrawRectangle(p, new Rectangle(0, 0, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1));
				}
			}
			base.OnRenderToolStripBorder(e);
		}

		/// <summary>
		/// For ordinary items this just returns Selected; for the five top-level menus it also
		/// counts the menu as selected while its first drop-down item is visible, keeping it
		/// highlighted while its menu is open.
		/// </summary>
		private bool IsSelectedMenuItem(ToolStripItem item)
		{
			bool selected = item.Selected;

			switch (item.Name)
			{
				case "mainMenu_FileMenu":
				case "mainMenu_EditMenu":
				case "mainMenu_PlayMenu":
				case "mainMenu_ToolMenu":
				case "mainMenu_HelpMenu":
					// An item carrying one of these names must be a ToolStripMenuItem, or this
					// cast throws InvalidCastException.
					ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
					if (selected == false)
					{
						// A top-level menu with no drop-down items is selected only while it is
						// hovered.
						if (menuItem.DropDownItems.Count > 0)
						{
							if (menuItem.DropDownItems[0].Visible == true)
							{
								selected = true;
							}
							else
							{
								selected = false;
							}
						}
						else
						{
							selected = false;
						}
					}
					break;
			}

			return selected;
		}

		#region field
		/// <summary>
		/// Shared by the fallback strip fill and the unselected menu-item fill.
		/// </summary>
		private Color _menuBackColor = Color.White;
		/// <summary>
		/// Used for menu separators and for drop-down and context menu borders.
		/// </summary>
		private Color _menuBorderColor = Color.FromArgb(161, 186, 224);
		/// <summary>
		/// Used for the header strip outline and for every search-bar border.
		/// </summary>
		private Color _borderColor = Color.FromArgb(205, 220, 236);
		#endregion field
	}
}
