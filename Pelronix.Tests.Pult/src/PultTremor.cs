/*
 * Decodes tremor packets into a normalized 2D position and two flags. Start asks the device to
 * stream with opcode 6, and HandlePacket reads the bytes after the opcode: raw X, raw Y, silo and
 * tepping. Each property setter raises its own event only when its value actually changes. Because
 * InSilo and Tepping are assigned before TremorPosition, their events fire before
 * TremorPositionChanged. TremorChanged then fires for every packet that carries opcode 6, with the
 * old and new positions and the unscaled coordinates.
 */
using System;
using System.Windows;
namespace Pelronix.Tests.Pult
{
	public class PultTremor : PultBase, ITremor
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
				// Point equality compares X and Y, so assigning identical coordinates raises no
				// event.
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
			Start(OpCodes.PULT_TREMOR_START, 0);
		}

		protected override void HandlePacket(int index)
		{
			// Packets with any other opcode leave the position and flags untouched.
			if (Buffer[index + 1] != OpCodes.PULT_TREMOR_START)
			{
				return;
			}
			// Starting from the current position means that an axis whose raw byte falls outside
			// 2..12 keeps its previous value.
			Point position = TremorPosition;
			double rawX = Buffer[index + 2];
			if (rawX >= 2.0 && rawX <= 12.0)
			{
				// X is inverted. Raw 2 gives -(2-7.5)/5.5 = 1.0, raw 7.5 would give 0, and raw 12
				// gives about -0.82, so the range is not symmetric.
				position.X = -(rawX - 7.5) / 5.5;
			}
			double rawY = Buffer[index + 3];
			if (rawY >= 2.0 && rawY <= 12.0)
			{
				// Y is not inverted. Raw 2 gives -1.0 and raw 12 gives about 0.82.
				position.Y = (rawY - 7.5) / 5.5;
			}
			InSilo = Buffer[index + 4] > 0;
			Tepping = Buffer[index + 5] > 0;
			// The old position is captured before the assignment below, so TremorChanged receives
			// the value from before this packet.
			Point oldPosition = TremorPosition;
			TremorPosition = position;
			Point rawCoords = new Point(rawX, rawY);
			// This fires on every matching packet, even when nothing changed, and the raw
			// coordinates are passed even if they were out of range.
			OnTremorChanged(oldPosition, position, rawCoords, InSilo, Tepping);
		}

		protected void OnTremorChanged(Point oldPoint, Point newPoint, Point rawCoords, bool silo, bool tep)
		{
			if (TremorChanged != null)
			{
				TremorChangedEventArgs e = new TremorChangedEventArgs(oldPoint, newPoint, silo, tep);
				e.NewPosDirty = rawCoords;
				TremorChanged(this, e);
			}
		}

		protected void OnTremorPositionChanged(Point position)
		{
			if (TremorPositionChanged != null)
			{
				TremorPositionChanged(this, new TremorPositionChangedEventArgs(position));
			}
		}

		protected void OnTeppingChanged(bool tepping)
		{
			if (TeppingChanged != null)
			{
				TeppingChanged(this, new TeppingChangedEventArgs(tepping));
			}
		}

		protected void OnInSiloChanged(bool value)
		{
			if (InSiloChanged != null)
			{
				InSiloChanged(this, new InSiloChangedEventArgs(value));
			}
		}
	}
}
