/*
 * Tracks and commits mouse-driven header moves and width changes, and answers point hit-tests for
 * columns, column sets, group-by-box headers and rows. While a header is moved, H follows the
 * cursor and stores the row under it in asu.adm. H also sets an insertion index in asu.adl, which
 * stays -1 when the drop is refused, and draws or erases arrow markers. Method a then reads those
 * values to reorder columns or column sets, or to add, move or remove groups, raising the changing
 * and changed events before disposing asu. For card width, E sets asj and the clamp range in ask,
 * F redraws XOR guide lines as the cursor moves, and c erases them and commits CardWidth; G and b
 * do the same for the single column or column set in asr, with ask.d holding the x of the drawn
 * line or -1 for none.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a data bound user interface to display and edit data.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, Janus.Windows.GridEX.Internal.IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl
	{
		/// <summary>
		/// Ends the header move held in asu: it removes the feedback, then applies the drop
		/// described by asu.adn (the moved item), asu.adm (the target row) and asu.adl (the
		/// insertion index). Afterwards it disposes asu and repaints. When by is true, no reorder
		/// or grouping is tried; a group-by-box header is still removed as a group, and a column
		/// header may still be hidden.
		/// </summary>
		private void a (bool by) {
			// The cursor is read once up front so every HitTest below judges the same point.
			Point tmpCursor = this.PointToClient (Control.MousePosition);
			
			// Nothing happens unless a move is in progress; the cleanup at the end also sits
			// inside this check.
			if ( this.asu != null ) {
				// When asv is set, its ahc flag is cleared and it is released before the drop is
				// applied.
				if ( this.asv != null ) {
					this.asv.ahc = false;
					this.asv = null;
				}
				this.asu.EraseArrows ();
				this.asu.EraseHeader ();
				if ( !( by) ) {
					bool columnHidden = false;
					// When auw is visible and its e() holds, the item is hidden instead of moved:
					// a list-mode column header for which ahi.b() holds, or any column set header.
					// columnHidden then skips all reorder and group logic below.
					if ( this.auw != null && this.auw.Visible && this.auw.e ()) {
						if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
							if ( this.asu.adn.ahi.b () && this.asu.adn.ahi.Table.CellLayoutMode == CellLayoutMode.List ) {
								this.asu.adn.ahi.Visible = false;
								columnHidden = true;
							}
						} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader ) {
							this.asu.adn.ahs.Visible = false;
							columnHidden = true;
						}
					}
					
					if ( !columnHidden ) {
						// asu.a() returns the value H last passed to asu.a(bool); when it is
						// false, only group removal or hiding can still happen.
						if ( this.asu.a () ) {
							// Both a target row and an insertion index are needed; an adl of -1
							// means H found no valid slot.
							if ( this.asu.adm != null && this.asu.adl != -1 ) {
								if ( this.asu.adm.agw == Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader ) {
									// A group header dropped on a column header row loses its
									// group, unless a handler cancels GroupsChanging.
									if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
										GroupsChangingEventArgs groupEvent = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adn.a (), GroupChangeAction.Remove, -1);
										this.OnGroupsChanging (groupEvent);
										if ( !groupEvent.Cancel ) {
											this.asu.adn.a().Groups.Remove (this.asu.adn.ahe);
											this.OnGroupsChanged (new GroupsChangedEventArgs (groupEvent.Table));
										}
									}
									// A target index past the set's current position is reduced by
									// one: with Position 2, an adl of 5 gives Position 4, while an
									// adl of 1 gives Position 1.
									if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader ) {
										if ( this.asu.adl <= this.asu.adn.ahs.Position ) {
											this.asu.adn.ahs.Position = this.asu.adl;
										} else {
											this.asu.adn.ahs.Position = this.asu.adl - 1;
										}
										this.asu.adn.ahs.Visible = true;
									} else if ( this.asu.adn.ahi.Table.CellLayoutMode == CellLayoutMode.List && ( this.asu.adl != this.asu.adn.ahi.bbf || !( this.asu.adn.ahi.Visible ) ) ) {
										MovingColumnEventArgs e = new MovingColumnEventArgs (this.asu.adn.ahi, this.asu.adl);
										this.OnMovingColumn (e);
										if ( !e.Cancel ) {
											// Positions are adjusted only outside the current
											// span: with Position 3 and bbf 3, a proposed 6 gives
											// 5, a proposed 1 gives 1, and a proposed 3 leaves the
											// position unchanged.
											if ( e.ProposedPosition < this.asu.adn.ahi.Position ) {
												this.asu.adn.ahi.Position = e.ProposedPosition;
											} else if ( e.ProposedPosition > this.asu.adn.ahi.bbf ) {
												this.asu.adn.ahi.Position = e.ProposedPosition - 1;
											}
											// The column is made visible even when its position
											// did not change, so a hidden column dropped here is
											// shown.
											this.asu.adn.ahi.Visible = true;
											this.OnColumnMoved (new ColumnActionEventArgs (this.asu.adn.ahi));
										}
									}
								} else if ( this.asu.adm.agw == Janus.Windows.GridEX.Internal.LayoutRowType.GroupByBox ) {
									// Dropping a column header on the group-by box builds a new
									// group for that column, copying the column's sort order
									// unless that order is None.
									if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
										GridEXGroup newGroup = new GridEXGroup (this.asu.adn.ahi);
										if ( this.asu.adn.ahi.SortOrder != SortOrder.None ){
											newGroup.SortOrder = this.asu.adn.ahi.SortOrder;
										}
										// Handlers may change ProposedPosition, so the insert uses
										// the event's value rather than adl.
										GroupsChangingEventArgs groupEvent = new GroupsChangingEventArgs (newGroup, newGroup.Column.Table, GroupChangeAction.Add, this.asu.adl);
										this.OnGroupsChanging (groupEvent);
										if ( !groupEvent.Cancel ) {
											this.asu.adn.a().Groups.Insert (groupEvent.ProposedPosition, newGroup);
											this.OnGroupsChanged (new GroupsChangedEventArgs (groupEvent.Table));
										}
									} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
										// A group header moved within the same table's box is
										// reordered in place through Groups.a. From another table,
										// it is removed there and a new group for the same column,
										// keeping its sort order, is added to the target table.
										if ( this.asu.adn.a () == this.asu.adm.agt ) {
											GroupsChangingEventArgs e = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adm.agt, GroupChangeAction.Move, this.asu.adl);
											this.OnGroupsChanging (e);
											if ( !e.Cancel ) {
												this.asu.adm.agt.Groups.a (e.ProposedPosition, this.asu.adn.ahe);
												this.OnGroupsChanged (new GroupsChangedEventArgs (e.Table));
											}
										} else {
											GridEXGroup newGroup = new GridEXGroup (this.asu.adn.ahi, this.asu.adn.ahe.SortOrder);
											
											// Removal and insertion each raise their own
											// GroupsChanging; cancelling the removal does not skip
											// the insertion.
											GroupsChangingEventArgs groupEvent = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adn.ahe.a ().biq, GroupChangeAction.Remove, -1);
											this.OnGroupsChanging (groupEvent);
											if ( !groupEvent.Cancel ) {
												this.asu.adn.ahe.a ().Remove (this.asu.adn.ahe);
												this.OnGroupsChanged (new GroupsChangedEventArgs (groupEvent.Table));
											}
											

											groupEvent = new GroupsChangingEventArgs (newGroup, this.asu.adm.agt, GroupChangeAction.Add, this.asu.adl);
											this.OnGroupsChanging (groupEvent);
											if ( !groupEvent.Cancel ) {
												this.asu.adm.agt.Groups.Insert (groupEvent.ProposedPosition, newGroup);
												this.OnGroupsChanged (new GroupsChangedEventArgs (groupEvent.Table));
											}
										}
									}
								}
							} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
								// Without a valid target slot, a dropped group header is removed
								// from its group collection and its column is made visible again.
								GroupsChangingEventArgs e = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adn.ahe.Table, GroupChangeAction.Remove, -1);
								this.OnGroupsChanging (e);
								if ( !e.Cancel ) {
									this.asu.adn.ahi.Visible = true;
									this.asu.adn.ahe.a ().Remove (this.asu.adn.ahe);
									this.OnGroupsChanged (new GroupsChangedEventArgs (e.Table));
								}
							} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader && this.asu.adn.ahi.b () && this.HitTest (tmpCursor.X, tmpCursor.Y) != GridArea.ColumnHeader ) {
								this.asu.adn.ahi.Visible = false;
							}
						} else if ( this.asu.adn.ahp == Internal.LayoutItemType.GroupByBoxHeader ) {
							// When moving was not allowed, a group header is still removed; its
							// column is shown again only when ahi.b() is false.
							GroupsChangingEventArgs e = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adn.ahe.Table, GroupChangeAction.Remove, -1);
							this.OnGroupsChanging (e);
							if ( !e.Cancel ) {
								if ( !this.asu.adn.ahi.b () ) {
									this.asu.adn.ahi.Visible = true;
								}
								this.asu.adn.ahe.a ().Remove (this.asu.adn.ahe);
								this.OnGroupsChanged (new GroupsChangedEventArgs (e.Table));
							}
						} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader && this.asu.adn.ahi.b () && this.HitTest (tmpCursor.X, tmpCursor.Y) != GridArea.ColumnHeader ) {
							this.asu.adn.ahi.Visible = false;
						}
					}
				} else {
					// With by set, the same group removal and outside-header hiding apply, but no
					// reorder or group add is tried.
					if ( this.asu.adn.ahp == Internal.LayoutItemType.GroupByBoxHeader ) {
						GroupsChangingEventArgs e = new GroupsChangingEventArgs (this.asu.adn.ahe, this.asu.adn.ahe.Table, GroupChangeAction.Remove, -1);
						this.OnGroupsChanging (e);
						if ( !e.Cancel ) {
							if ( !this.asu.adn.ahi.b () ) {
								this.asu.adn.ahi.Visible = true;
							}
							this.asu.adn.ahe.a ().Remove (this.asu.adn.ahe);
							this.OnGroupsChanged (new GroupsChangedEventArgs (e.Table));
						}
					} else if ( this.asu.adn.ahi.b () && this.HitTest (tmpCursor.X, tmpCursor.Y) != GridArea.ColumnHeader ) {
						this.asu.adn.ahi.Visible = false;
					}
				}
				
				// Cleanup runs for every outcome: asu is disposed and cleared, asx is reset, the
				// control is invalidated and auw's d() is called.
				this.asu.Dispose ();
				this.asu = null;
				this.asx = false;
				this.Invalidate ();
				if ( this.auw != null ) {
					this.auw.d ();
				}
			}
		}

		/// <summary>
		/// Starts a card width change: runs al, sets asj, stores in ask.b and ask.c the clamp range
		/// used by F and c, and resets ask.d to -1 so the first move erases nothing. Left-to-right,
		/// the lower bound is (24 + CardSpacing) * (ask.a + 1) + CardSpacing / 2, e.g. 39 for
		/// CardSpacing 10 and ask.a 0, and the upper bound is the client right edge. Right-to-left
		/// uses the client left edge and the right edge of that offset mapped through a.
		/// </summary>
		private void E () {
			this.al();

			this.asj = true;
			if ( this.RightToLeft == RightToLeft.No ) {
				ask.b = ((24 + CardSpacing) * (this.ask.a + 1)) + CardSpacing / 2;
				ask.c = this.ClientRectangle.Right;
			} else {
				ask.b = this.ClientRectangle.Left;
				ask.c = a (new Rectangle (((24 + CardSpacing) * (this.ask.a + 1)) + CardSpacing / 2, 0, 0, 0), false).Right;
			}
			ask.d = -1;
		}
		/// <summary>
		/// Follows the cursor during a card width change. After clamping x into ask.b..ask.c, it
		/// redraws the old guide lines at each aul rectangle mapped through a, which erases them
		/// because DrawReversibleLine draws in XOR mode. It then passes the new width to f and
		/// draws the lines again.
		/// </summary>
		private void F () {
			Point cu = Control.MousePosition;
			cu = this.PointToClient (cu);
			int x = cu.X;
			if ( x < this.ask.b ) {
				x = ask.b;
			}
			if ( x > ask.c ) {
				x = ask.c;
			}
			// An unchanged x returns early, so f is not called again with the same width.
			if ( x == ask.d ) {
				return;
			}
			if ( this.ask.d != -1 ) {
				foreach ( Rectangle _Rectangle in this.aul ) {
					Rectangle tmpRect = a (_Rectangle, false);
					
					Point Point1 = this.PointToScreen (tmpRect.Location);
					Point Point2 = this.PointToScreen (new Point (tmpRect.Left, tmpRect.Bottom));
					
					ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
				}
			}

			// The width is the cursor offset less half of aug, divided across ask.a + 1 cards,
			// minus the spacing: x 400, aug 20, ask.a 1 and CardSpacing 10 give (400 - 10) / 2 -
			// 10 = 185. Right-to-left measures the offset from the client right edge instead.
			const int numberOfDivIsor = 2;
			int newWidth;
			if (this.RightToLeft == RightToLeft.Yes) {
				newWidth = (this.ClientRectangle.Right - x - this.aug / numberOfDivIsor) /
				(this.ask.a + 1) - CardSpacing;
			} else {
				newWidth = (x - this.aug / numberOfDivIsor) /
				(this.ask.a + 1) - CardSpacing;
			}
			this.f(newWidth);
			// Setting ask.d records that lines are on screen, so the next call erases them first.
			this.ask.d = x;
			
			foreach ( Rectangle _Rectangle in this.aul ) {
				Rectangle tmpRect = a (_Rectangle, false);
				
				Point Point1 = this.PointToScreen (tmpRect.Location);
				Point Point2 = this.PointToScreen (new Point (tmpRect.Left, tmpRect.Bottom));
				
				ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
			}
		}
		/// <summary>
		/// Follows the cursor while asr's header is resized: x is kept at or above ask.b
		/// left-to-right and at or below it right-to-left, and an unchanged x returns early. The
		/// previous vertical line at ask.d, running from the top of asr's rectangle to the client
		/// bottom, is XOR-drawn again to erase it before the new one is drawn.
		/// </summary>
		private void G () {
			Point cu = Control.MousePosition;
			cu = this.PointToClient (cu);
			int x = cu.X;
			if ( this.RightToLeft == RightToLeft.No ) {
				if ( x < this.ask.b ) {
					x = ask.b;
				}
			} else {
				if ( x > this.ask.b ) {
					x = ask.b;
				}
			}
			if ( x == ask.d ) {
				return;
			}
			Rectangle Rectangle1 = this.a (asr.bsi (), this.asr.ahf);
			Point Point1;
			Point Point2;
			if ( this.ask.d != -1 ) {
				Point1 = this.PointToScreen (new Point (this.ask.d, Rectangle1.Top));
				Point2 = this.PointToScreen (new Point (this.ask.d, this.ClientRectangle.Bottom));
				ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
			}
			this.ask.d = x;
			Point1 = this.PointToScreen (new Point (this.ask.d, Rectangle1.Top));
			Point2 = this.PointToScreen (new Point (this.ask.d, this.ClientRectangle.Bottom));
			ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
		}
		/// <summary>
		/// Finishes the resize tracked by G: it clears ass, clamps x the same way and erases the
		/// last guide line. Unless by is set, it derives a new width from how far x lies past the
		/// header's outer edge and offers it through OnSizingColumn or OnSizingColumnSet. The
		/// ProposedWidth is applied when not cancelled, and am then runs.
		/// </summary>
		private void b (bool by) {
			this.ass = false;
			Point cu = Control.MousePosition;
			cu = this.PointToClient (cu);
			int x = cu.X;
			if ( this.RightToLeft == RightToLeft.No ) {
				if ( x < this.ask.b ) {
					x = ask.b;
				}
			} else {
				if ( x > this.ask.b ) {
					x = ask.b;
				}
			}

			Rectangle Rectangle1 = this.a (asr.bsi (), asr.ahf);
			if ( this.ask.d != -1 ) {
				Point Point1 = this.PointToScreen (new Point (this.ask.d, Rectangle1.Top));
				Point Point2 = this.PointToScreen (new Point (this.ask.d, this.ClientRectangle.Bottom));
				ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
			}
			
			if ( !by ) {
				if ( this.asr.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
					int tmpWidth = 0;
					// Left-to-right, the width changes by x minus the header's right edge plus
					// one: Width 100, Right 250 and x 300 give 151. Right-to-left uses bck as the
					// base and measures from the left edge instead.
					if ( this.RightToLeft == RightToLeft.No ) {
						tmpWidth = this.asr.ahi.Width + (x - Rectangle1.Right + 1);
					} else {
						tmpWidth = this.asr.ahi.bck + (Rectangle1.Left - x + 1);
					}
					SizingColumnEventArgs e = new SizingColumnEventArgs (this.asr.ahi, tmpWidth, false);
					this.OnSizingColumn (e);
					if ( !(e.Cancel) ) {
						// With aux set, a list-mode column is resized through its table's a method
						// instead of the Width setter.
						if ( this.aux ) {
							if ( this.asr.ahi.Table.CellLayoutMode == CellLayoutMode.List ) {
								GridEXTable specifiedTable = this.asr.ahi.Table;
								specifiedTable.a (this.asr.ahi, e.ProposedWidth);
							} else {
								this.asr.ahi.Width = e.ProposedWidth;
							}
						} else {
							this.asr.ahi.Width = e.ProposedWidth;
						}
					}
				} else if ( this.asr.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader ) {
					int tmpWidth = 0;
					// A column set always starts from its Width, in either direction.
					if ( this.RightToLeft == RightToLeft.No ) {
						tmpWidth = this.asr.ahs.Width + (x - Rectangle1.Right + 1);
					} else {
						tmpWidth = this.asr.ahs.Width + (Rectangle1.Left - x + 1);
					}
					SizingColumnSetEventArgs e = new SizingColumnSetEventArgs (this.asr.ahs, tmpWidth, false);
					this.OnSizingColumnSet (e);
					if ( !(e.Cancel) ) {
						this.asr.ahs.Width = e.ProposedWidth;
					}
				}
				this.am ();
			}
		}
		/// <summary>
		/// Ends a card width change: it clamps x into ask.b..ask.c and erases the guide lines if
		/// any are drawn. With by set, f receives aue; otherwise the width is computed as in F,
		/// offered through OnSizingCards and stored in CardWidth unless cancelled. In every case,
		/// ask.a is reset to -1, asj is cleared and the default cursor is restored.
		/// </summary>
		private void c (bool by) {
			Point cu = Control.MousePosition;
			cu = this.PointToClient (cu);
			int x = cu.X;
			if ( x < this.ask.b ) {
				x = ask.b;
			}
			if ( x > this.ask.c ) {
				x = ask.c;
			}
			if ( this.ask.d != -1 ) {
				foreach ( Rectangle _Rectangle in this.aul ) {
					Rectangle tmpRect = a (_Rectangle, false);
					Point Point1 = this.PointToScreen (tmpRect.Location);
					Point Point2 = this.PointToScreen (new Point (tmpRect.Left, tmpRect.Bottom));
					
					ControlPaint.DrawReversibleLine (Point1, Point2, Color.Black);
				}
			}
			if ( by ) {
				this.f (this.aue);
			} else {
				int tmpWidth = 0;
				// Right-to-left mirrors x against the client right edge before the shared formula,
				// e.g. Right 600 and x 200 give 400.
				if (this.RightToLeft == RightToLeft.Yes ) {
					x = this.ClientRectangle.Right - x;
				}
				tmpWidth = (x - this.aug / 2) / (this.ask.a + 1) - 
					CardSpacing;
				SizingCardsEventArgs e = new SizingCardsEventArgs (tmpWidth, false);
				this.OnSizingCards (e);
				if ( !(e.Cancel) ) {
					this.CardWidth = e.ProposedWidth;
				}
			}
			this.ask.a = -1;
			this.asj = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Updates the move feedback for the cursor. It calls asu.Move, finds the layout row under
		/// the cursor with b and stores it in asu.adm, then decides through asu.a(bool) whether a
		/// drop is allowed and sets asu.adl. A header row accepts items of its own table, and the
		/// group-by box accepts column and group headers whose table allows grouping. With no row
		/// under the cursor, the result depends on auw being visible and its e().
		/// </summary>
		private void H () {
			Point cu = Control.MousePosition;
			this.asu.Move ();
			cu = this.PointToClient (cu);
			Janus.Windows.GridEX.Internal.JNSBQ tmpJNSBQ = this.b (cu);
			
			this.asu.adm = tmpJNSBQ;
			
			if ( tmpJNSBQ != null ) {
				switch ( tmpJNSBQ.agw ) {
					case Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader:		// Row is a HeaderRow
						if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
							this.asu.a (tmpJNSBQ.agt == this.asu.adn.ahi.Table);
						} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
							// A column whose Position is below aW() is never allowed onto a header
							// row.
							if ( this.asu.adn.ahi.Position < this.aW () ) {
								this.asu.a (false);
							} else {
								this.asu.a (tmpJNSBQ.agt == this.asu.adn.ahi.Table);
							}
						} else {
							this.asu.a (tmpJNSBQ.agt == this.asu.adn.ahs.Table);
						}
						if ( this.asu.a () ) {
							int tmpScroll = 0;
							if ( this.aW () != 0 ) {
								tmpScroll = tmpJNSBQ.a (this.aW ()) - 8;
							}
							// Near the left limit (within 8 pixels past tmpScroll) and inside the
							// control, d receives arp minus 80 when r() is positive. Feedback is
							// erased first, Update repaints at once, and Move shows the header
							// again over the new picture.
							if ( cu.X < tmpScroll + 8 ) {
								if ( cu.X > 0 ) {
									if ( this.r () > 0 ) {
										this.asu.EraseArrows ();
										this.asu.EraseHeader ();
										this.d (this.arp - 80);
										this.Update ();
										this.asu.Move ();
									}
								}
							} else if ( cu.X > this.ClientRectangle.Right - 8 ) {
									// On the right edge, d receives arp plus 80, capped so bwj()
									// minus it stays at least ClientRectangle.Right. With bwj()
									// 1000 and Right 600, an arp of 300 gives 380, and an arp of
									// 350 gives 400 instead of 430.
									int tmpScrollMax = tmpJNSBQ.agt.bwj ();
									if ( tmpScrollMax - this.arp > this.ClientRectangle.Right ) {
									this.asu.EraseArrows ();
									this.asu.EraseHeader ();
									int tmpScroll2 = this.arp + 80;
									if ( tmpScrollMax - tmpScroll2 < this.ClientRectangle.Right ) {
										tmpScroll2 = tmpScrollMax - this.ClientRectangle.Right;
									}
									this.d (tmpScroll2);
									this.Update ();
									this.asu.Move ();
								}
							}
							
							Rectangle Rectangle1 = System.Drawing.Rectangle.Empty;
							// adl starts at -1 on each move, so any break before an index is set
							// leaves the drop refused.
							this.asu.adl = -1;
							foreach ( Janus.Windows.GridEX.Internal.JNSBR _JNSBR in tmpJNSBQ.ags ) {
								Rectangle1 = this.a (_JNSBR.bsi (), _JNSBR.ahf);
								if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader || 
									this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
									// Only column header items under the cursor count; hitting the
									// moved column itself keeps adl at -1.
									if ( _JNSBR.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader && Rectangle1.Contains (cu) ) {
										if ( _JNSBR == this.asu.adn && this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
											break;
										}
										// The half of the header holding the cursor picks the
										// edge: with X 100, width 80 and cursor 150, 50 > 30, so
										// the marker goes at the right edge 180 and adl is bbf +
										// 1.
										if ( cu.X - Rectangle1.X > Rectangle1.Right - cu.X ) {
											Rectangle1 = new Rectangle (Rectangle1.Right, Rectangle1.Top, 0, Rectangle1.Height);
											// Right-side slots are kept only in list mode and only
											// at or beyond aW(); other layouts refuse the drop.
											if ( this.asu.adn.ahi.Table.CellLayoutMode == CellLayoutMode.List ) {
												this.asu.adl = _JNSBR.ahi.bbf + 1;
												if ( this.asu.adl >= this.aW () ) {
													break;
												} else {
													this.asu.adl = -1;
													this.asu.a (false);
													break;
												}
											} else {
												this.asu.adl = -1;
												this.asu.a (false);
												break;
											}
										} else {
											Rectangle1 = new Rectangle (Rectangle1.Left, Rectangle1.Top, 0, Rectangle1.Height);
											// Left-side slots below aW() are refused. At or above
											// it, the drop is also refused when the mapped x of
											// tmpJNSBQ.a(aW()) lies right of the marker.
											if ( this.asu.adn.ahi.Table.CellLayoutMode == CellLayoutMode.List ) {
												this.asu.adl = _JNSBR.ahi.bbf;
												if ( this.asu.adl < this.aW () ) {
													this.asu.adl = -1;
													this.asu.a (false);
													break;
												} else if ( this.aW () == 0 ) {
													break;
												} else {
													Rectangle Rectangle2 = System.Drawing.Rectangle.Empty;
													Rectangle2.X = tmpJNSBQ.a (this.aW ());
													Rectangle2 = this.a (Rectangle2, false);
													
													if ( Rectangle2.X > Rectangle1.X ) {
														this.asu.adl = -1;
														this.asu.a (false);
													}
													break;
												}
											} else {
												this.asu.adl = -1;
												this.asu.a (false);
												break;
											}
										}
									}
								} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader && _JNSBR.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader && Rectangle1.Contains (cu) ) {
									// Column set headers use the same half test, giving the hit
									// set's Position or Position + 1.
									if ( _JNSBR == this.asu.adn && this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader ) {
										break;
									}
									if ( cu.X - Rectangle1.X > Rectangle1.Right - cu.X ) {
										Rectangle1 = new Rectangle (Rectangle1.Right, Rectangle1.Top, 0, Rectangle1.Height);
										this.asu.adl = _JNSBR.ahs.Position + 1;
										break;
									} else {
										Rectangle1 = new Rectangle (Rectangle1.Left, Rectangle1.Top, 0, Rectangle1.Height);
										this.asu.adl = _JNSBR.ahs.Position;
										break;
									}
								}
							}
							// When nothing matched and Columns.b() is null, index 0 is used, with
							// a marker from adm.bsg() at the moved header's height.
							if ( this.asu.adl == -1 && this.asu.adm.Table.Columns.b () == null ) {
								this.asu.adl = 0;
								Rectangle1 = this.asu.adm.bsg ();
								Rectangle1.Height = this.asu.adn.ahj.Height;
							}
							if ( this.asu.adl != -1 ) {
								Rectangle Rectangle2 = this.a (this.asu.adn.bsi (), this.asu.adn.ahf);
								// No arrows appear when the marker sits on the moved item's own
								// left or right edge at the same top, since such a drop leaves the
								// order as it is.
								if ( ( Rectangle1.X != Rectangle2.X && Rectangle1.X != Rectangle2.Right ) || Rectangle1.Y != Rectangle2.Y ) {
									// The marker x is clamped to the client area and converted to
									// screen coordinates before DrawArrows.
									if ( Rectangle1.X < 0 ) {
										Rectangle1.X = 0;
									}
									if ( Rectangle1.X > this.ClientRectangle.Right ) {
										Rectangle1.X = this.ClientRectangle.Right;
									}
									Rectangle1.Location = this.PointToScreen (Rectangle1.Location);
									this.asu.DrawArrows (Rectangle1);
								} else {
									this.asu.EraseArrows ();
								}
							} else {
								this.asu.EraseArrows ();
							}
						}
						break;
					case Janus.Windows.GridEX.Internal.LayoutRowType.GroupByBox:
						if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader || this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
							// Grouping needs AllowGroup on the source table and, for a column
							// header, on the column too.
							this.asu.a (this.asu.adn.a().AllowGroup);
							if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader && !( this.asu.adn.ahi.AllowGroup ) ) {
								this.asu.a (false);
							}
							// If s() or t() holds for the source table, the box row must belong to
							// that same table; otherwise it must belong to the table returned by
							// its a(), or arg when that is null.
							if ( this.asu.adn.a ().s () || this.asu.adn.a ().t () ) {
								if ( tmpJNSBQ.Table != this.asu.adn.a () ) {
									this.asu.a (false);
								}
							} else {
								GridEXTable tmpTable2 = this.asu.adn.a ().a ();
								if ( tmpTable2 == null ) {
									tmpTable2 = this.arg;
								}
								if ( tmpTable2 != tmpJNSBQ.Table ) {
									this.asu.a (false);
								}
							}
						} else {
							this.asu.a (false);
						}
						if ( this.asu.a () ) {
							Rectangle Rectangle1 = System.Drawing.Rectangle.Empty;
							this.asu.adl = -1;
							foreach ( Janus.Windows.GridEX.Internal.JNSBR _JNSBR in tmpJNSBQ.ags ) {
								Rectangle1 = this.a (_JNSBR.bsi (), _JNSBR.ahf);
								if ( Rectangle1.Right > cu.X && _JNSBR.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
									// The first group header whose right edge lies past the cursor
									// decides the slot: with X 200, width 60 and cursor 220, 20 <
									// 30, so adl takes that group's Index; otherwise it takes
									// Index + 1.
									if ( cu.X - Rectangle1.X < Rectangle1.Width / 2 ) {
										Rectangle1 = new Rectangle (Rectangle1.Left, Rectangle1.Top, 0, Rectangle1.Height);
										if (_JNSBR.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader) {
											this.asu.adl = _JNSBR.ahe.Index;
										}
										break;
									} else {
										Rectangle1 = new Rectangle (Rectangle1.Right, Rectangle1.Top, 0, Rectangle1.Height);
										this.asu.adl = _JNSBR.ahe.Index + 1;
										break;
									}
								}
							}
							// When no header lies right of the cursor, the slot goes after the
							// last group, with the marker at that header's right edge. When the
							// box holds no groups, the slot is 0, on the left edge of the
							// GroupByBoxInfo item.
							if ( this.asu.adl == -1 ) {
								this.asu.adl = this.asu.adm.agt.Groups.Count;
								GridEXGroup tmpGroup = null;
								Janus.Windows.GridEX.Internal.LayoutItemType tmpLayout = Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxInfo;
								if ( this.asu.adm.agt.Groups.Count > 0 ) {
									tmpGroup = this.asu.adm.agt.Groups[this.asu.adm.agt.Groups.Count-1];
									tmpLayout = Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader;
									this.asu.adl = tmpGroup.Index + 1;
								} else {
									this.asu.adl = 0;
								}
								foreach ( Janus.Windows.GridEX.Internal.JNSBR _JNSBR in this.asu.adm.ags ) {
									if ( _JNSBR.ahp == tmpLayout && _JNSBR.ahe == tmpGroup ) {
										Rectangle1 = this.a (_JNSBR.bsi (), _JNSBR.ahf);
										if ( tmpGroup == null ) {
											Rectangle1 = new Rectangle (Rectangle1.Left, Rectangle1.Top, 0, Rectangle1.Height);
										} else {
											Rectangle1 = new Rectangle (Rectangle1.Right, Rectangle1.Top, 0, Rectangle1.Height);
										}
									}
								}
							}
							if ( this.asu.adl != -1 ) {
								if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader ) {
									if ( Rectangle1.X < 0 ) {
										Rectangle1.X = 0;
									}
									if ( Rectangle1.X > this.ClientRectangle.Right ) {
										Rectangle1.X = this.ClientRectangle.Right;
									}
									Rectangle1.Location = this.PointToScreen (Rectangle1.Location);
									this.asu.DrawArrows (Rectangle1);
								} else if ( this.asu.adn.ahp == Janus.Windows.GridEX.Internal.LayoutItemType.GroupByBoxHeader ) {
									// A group moved within its own box shows no arrows when adl
									// equals its Index or Index + 1, or when the marker touches
									// its own edges, since such a drop keeps the order. A group
									// from another table always shows them.
									if ( this.asu.adn.a () == this.asu.adm.agt && this.asu.adn.ahe.Index != this.asu.adl && this.asu.adn.ahe.Index + 1 != this.asu.adl ) {
										Rectangle Rectangle2 = this.a (this.asu.adn.bsi (), this.asu.adn.ahf);
										if ( Rectangle1.X != Rectangle2.X && Rectangle1.X != Rectangle2.Right ) {
											if ( Rectangle1.X < 0 ) {
												Rectangle1.X = 0;
											}
											if ( Rectangle1.X > this.ClientRectangle.Right ) {
												Rectangle1.X = this.ClientRectangle.Right;
											}
											Rectangle1.Location = this.PointToScreen (Rectangle1.Location);
											this.asu.DrawArrows (Rectangle1);
										} else {
											this.asu.EraseArrows ();
										}
									} else if ( this.asu.adn.a () != this.asu.adm.agt ) {
										if ( Rectangle1.X < 0 ) {
											Rectangle1.X = 0;
										}
										if ( Rectangle1.X > this.ClientRectangle.Right ) {
											Rectangle1.X = this.ClientRectangle.Right;
										}
										Rectangle1.Location = this.PointToScreen (Rectangle1.Location);
										this.asu.DrawArrows (Rectangle1);
									} else {
										this.asu.EraseArrows ();
									}
								}
							}
						}
						break;
					default:
						this.asu.a (false);
						break;
				}
			} else if ( this.auw != null && this.auw.Visible && this.auw.e () ) {
				// With no row under the cursor, the drop is allowed only when auw is visible and
				// its e() holds.
				this.asu.a (true);
			} else {
				this.asu.a (false);
			}
		}
		
		public GridEXColumn ColumnFromPoint () {
			// Uses the current cursor position converted to client coordinates.
			Point Point1 = PointToClient (Cursor.Position);
			return ColumnFromPoint (Point1.X, Point1.Y);
		}
		
		public GridEXColumn ColumnFromPoint (int x, int y) {
			// Returns the column of the item found by c when that item is a cell, column header,
			// total or group total cell, card header or card cell, or filter row cell; any other
			// item type gives null.
			Janus.Windows.GridEX.Internal.JNSBR tmpJNSBR = this.c (x, y);
			switch ( tmpJNSBR.ahp ) {
				case Janus.Windows.GridEX.Internal.LayoutItemType.Cell:
				case Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader:
				case Janus.Windows.GridEX.Internal.LayoutItemType.TotalRowCell:
				case Janus.Windows.GridEX.Internal.LayoutItemType.GroupTotalCell:
				case Janus.Windows.GridEX.Internal.LayoutItemType.CardHeader:
				case Janus.Windows.GridEX.Internal.LayoutItemType.CardCell:
				case Janus.Windows.GridEX.Internal.LayoutItemType.FilterRowCell:
					return tmpJNSBR.ahi;
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Override OnVisibleChanged so we hide/show the UserConrtols.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged (System.EventArgs e) {
			// auw's visibility follows the grid's own, and CurrentCellDroppedDown is reset to
			// false on every visibility change, shown or hidden.
			base.OnVisibleChanged (e);
			if (this.auw != null) {
				this.auw.Visible = base.Visible;
			}
			this.CurrentCellDroppedDown = false;
		}
		
		public GridEXColumnSet ColumnSetFromPoint () {
			// Uses the current cursor position converted to client coordinates.
			Point Point1 = PointToClient (Cursor.Position);
			return ColumnSetFromPoint (Point1.X, Point1.Y);
		}
		
		public GridEXColumnSet ColumnSetFromPoint (int x, int y) {
			// Only a column set header item yields a set; every other item type, cells included,
			// gives null.
			Janus.Windows.GridEX.Internal.JNSBR tmpJNSBR = this.c (x, y);
			switch ( tmpJNSBR.ahp ) {
				case Janus.Windows.GridEX.Internal.LayoutItemType.ColumnSetHeader:
					return tmpJNSBR.ahs;
				default:
					return null;
			}
		}
		
		public GridEXGroup GroupByBoxHeaderFromPoint (int x, int y) {
			// Returns the group of a group-by-box header at the point, or null for any other item.
			Janus.Windows.GridEX.Internal.JNSBR tmpJNSBR = this.c (x, y);
			if ( tmpJNSBR.ahp == Internal.LayoutItemType.GroupByBoxHeader ) {
				return tmpJNSBR.ahe;
			} else {
				return null;
			}
		}
		
		public int RowPositionFromPoint (int x, int y) {
			// When View.Table is aro, b finds the layout row at the point: data, new, group
			// header, group total and total rows return its e value, and other rows return
			// emptyCurrentRow. Otherwise, c gives a JNSBO whose a() is returned. With nothing at
			// the point, the result is -1.
			if (View.Table == this.aro) {
				Janus.Windows.GridEX.Internal.JNSBQ tmpJNSBQ = this.b(new Point(x,y));
				if ( tmpJNSBQ != null ) {
					switch ( tmpJNSBQ.agw ) {
						case Janus.Windows.GridEX.Internal.LayoutRowType.DataRow:
						case Janus.Windows.GridEX.Internal.LayoutRowType.NewRow:
						case Janus.Windows.GridEX.Internal.LayoutRowType.GroupHeaderRow:
						case Janus.Windows.GridEX.Internal.LayoutRowType.GroupTotalRow:
						case Janus.Windows.GridEX.Internal.LayoutRowType.TotalRow:
							return tmpJNSBQ.e;
						case Janus.Windows.GridEX.Internal.LayoutRowType.ColumnHeader:
							return GridEX.emptyCurrentRow;
						default:
							return GridEX.emptyCurrentRow;
					}
				}
			} else {
				Janus.Windows.GridEX.Internal.JNSBO tmpJNSBO = this.c(new Point(x,y));
				if ( tmpJNSBO != null ) {
					return tmpJNSBO.a();
				}
			}
			return -1;
		}
		
		public GridArea HitTest () {
			// Tests the current mouse position, in client coordinates, through the two-argument
			// overload.
			Point Point1 = PointToClient (Control.MousePosition);
			return HitTest (Point1.X, Point1.Y);
		}
	}
}
