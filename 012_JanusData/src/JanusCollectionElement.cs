/*
 * Base for items held by a JanusCollectionBase, recording their collection, that collection's
 * owner and their position. The collection sets these through SetParentCollection and SetIndex on
 * insert, removal and clear. A new or detached element has index -1 and no parent. Subclasses can
 * bracket their own setting changes with OnSettingsChanging and OnSettingsChanged, which ask and
 * then notify the cached owner using an ItemChange event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Janus.Data
{
	public abstract class JanusCollectionElement
	{
		protected const int ErrorCodeCancelChanging = 1;

		protected const int ErrorCodeCustom = 10;

		private JanusCollectionBase parentCollection;

		/// <summary>
		/// Copied from the parent's owner whenever the parent is set, and cleared whenever the
		/// parent is cleared.
		/// </summary>
		private ICollectionOwner collectionOwner;

		private int index;

		protected JanusCollectionElement()
		{
			this.index = -1;
		}

		[SpecialName]
		internal JanusCollectionBase GetParentCollection()
		{
			return this.parentCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected JanusCollectionBase BaseParentCollection
		{
			get
			{
				return this.parentCollection;
			}
		}

		protected internal ICollectionOwner CollectionOwner
		{
			get
			{
				return this.collectionOwner;
			}
		}

		internal void SetParentCollection(JanusCollectionBase collection)
		{
			this.parentCollection = collection;
			if (collection == null)
			{
				this.collectionOwner = null;
				return;
			}
			this.collectionOwner = collection.GetOwner();
		}

		protected void BaseSetParentCollection(JanusCollectionBase parent)
		{
			this.parentCollection = parent;
			if (parent == null)
			{
				this.collectionOwner = null;
				return;
			}
			this.collectionOwner = parent.GetOwner();
		}

		/// <summary>
		/// Returns false when the owner answers CancelNoError and throws on Cancel. It returns true
		/// when there is no owner or for any other answer.
		/// </summary>
		protected virtual bool OnSettingsChanging()
		{
			if (this.CollectionOwner != null)
			{
				CollectionChangingAction response = this.CollectionOwner.OnCollectionChanging(this.parentCollection, CollectionChangeType.ItemChange, this);
				CollectionChangingAction collectionChangingAction = response;
				if (collectionChangingAction != CollectionChangingAction.CancelNoError)
				{
					if (collectionChangingAction == CollectionChangingAction.Cancel)
					{
						throw new Exception(this.GetErrorMessage(1));
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		protected virtual void OnSettingsChanged()
		{
			if (this.CollectionOwner != null)
			{
				this.CollectionOwner.OnCollectionChanged(this.parentCollection, CollectionChangeType.ItemChange, this);
			}
		}

		protected virtual string GetErrorMessage(int errorCode)
		{
			int num = errorCode;
			if (num == 1)
			{
				return global::a.yb("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒉᓌᓊᓗᓌᓎᓕᓕᓎᓍᒗ");
			}
			return global::a.yb("ᒮᓛᓛᓘᓛᓜᒉᓘᓌᓞᓛᓛᓎᓍᒗ");
		}

		internal void SetIndex(int value)
		{
			this.index = value;
		}

		[Browsable(false)]
		public virtual int Index
		{
			get
			{
				return this.index;
			}
		}
	}
}
