using System;
using System.Windows;
namespace Pelronix.Tests.Pult
{
	public class PultTremor : PultBase, ITremor, IPult, IStartStop
	{
		private static class OpCodes
		{
			public const byte PULT_TREMOR_START = 6;
		}
		private Point _tremorPosition;

		private bool _inSilo;

		private bool _tepping;

		public PultTremor(IDataTransport transport)
			: base(transport)
		{
			UpdateInterval = TimeSpan.FromMilliseconds(50.0);
		}

		public event EventHandler<TremorChangedEventArgs> TremorChanged;

		public event EventHandler<TremorPositionChangedEventArgs> TremorPositionChanged;

		public event EventHandler<TeppingChangedEventArgs> TeppingChanged;

		public event EventHandler<InSiloChangedEventArgs> InSiloChanged;

		public Point TremorPosition
		{
			get
			{
				return _tremorPosition;
			}
			protected set
			{
				if (_tremorPosition != value)
				{
					_tremorPosition = value;
					OnTremorPositionChanged(value);
				}
			}
		}

		public bool InSilo
		{
			get
			{
				return _inSilo;
			}
			protected set
			{
				if (_inSilo != value)
				{
					_inSilo = value;
					OnInSiloChanged(value);
				}
			}
		}

		public bool Tepping
		{
			get
			{
				return _tepping;
			}
			protected set
			{
				if (_tepping != value)
				{
					_tepping = value;
					OnTeppingChanged(value);
				}
			}
		}

		public override void Start()
		{
			Start(6, 0);
		}

		protected override void HandlePacket(int index)
		{
			if (base.Buffer[index + 1] != 6)
			{
				return;
			}
			Point position = TremorPosition;
			double num = base.Buffer[index + 2];
			if (num >= 2.0 && num <= 12.0)
			{
				position.X = -(num - 7.5) / 5.5;
			}
			double num2 = base.Buffer[index + 3];
			if (num2 >= 2.0 && num2 <= 12.0)
			{
				position.Y = (num2 - 7.5) / 5.5;
			}
			InSilo = base.Buffer[index + 4] > 0;
			Tepping = base.Buffer[index + 5] > 0;
			Point oldPosition = TremorPosition;
			TremorPosition = position;
			Point rawCoords = new Point(num, num2);
			OnTremorChanged(oldPosition, position, rawCoords, InSilo, Tepping);
		}

		protected void OnTremorChanged(Point oldPoint, Point newPoint, Point rawCoords, bool silo, bool tep)
		{
			if (this.TremorChanged != null)
			{
				TremorChangedEventArgs e = new TremorChangedEventArgs(oldPoint, newPoint, silo, tep);
				e.NewPosDirty = rawCoords;
				this.TremorChanged(this, e);
			}
		}

		protected void OnTremorPositionChanged(Point position)
		{
			if (this.TremorPositionChanged != null)
			{
				this.TremorPositionChanged(this, new TremorPositionChangedEventArgs(position));
			}
		}

		protected void OnTeppingChanged(bool tepping)
		{
			if (this.TeppingChanged != null)
			{
				this.TeppingChanged(this, new TeppingChangedEventArgs(tepping));
			}
		}

		protected void OnInSiloChanged(bool value)
		{
			if (this.InSiloChanged != null)
			{
				this.InSiloChanged(this, new InSiloChangedEventArgs(value));
			}
		}
	}
}
