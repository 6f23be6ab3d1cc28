// The cards laid out in the card and single-card views, and how many of them are fully shown.
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal class CardLayoutInfoCollection : IEnumerable
	{
		private readonly ArrayList cards = new ArrayList();
		private int visibleCount;

		internal CardLayoutInfo this[int index]
		{
			get { return (CardLayoutInfo)this.cards[index]; }
		}

		// The number of cards.
		internal int GetCount()
		{
			return this.cards.Count;
		}

		internal void a(CardLayoutInfo card)
		{
			this.cards.Add(card);
		}

		// Sets the number of cards fully shown.
		internal void SetFullyShownCount(int count)
		{
			this.visibleCount = count;
		}

		// The number of cards fully shown.
		internal int GetFullyShownCount()
		{
			return this.visibleCount;
		}

		internal void clw()
		{
			this.cards.Clear();
			this.visibleCount = 0;
		}

		public IEnumerator GetEnumerator()
		{
			return this.cards.GetEnumerator();
		}
	}
}
