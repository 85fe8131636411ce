using System;
using System.Threading;
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
	public abstract class PultBase : UsbDevice, IStartStop
	{
		public TimeSpan UpdateInterval { get; set; }

		public bool IsRunning { get; protected set; }

		protected PultBase(IDataTransport transport)
			: base(transport)
		{
			UpdateInterval = TimeSpan.FromMilliseconds(120.0);
		}

		public abstract void Start();

		public virtual void Stop()
		{
			if (IsRunning)
			{
				IsRunning = false;
			}
		}

		protected void Start(byte command,ushort parameter)
		{
			WriteCommand(command, parameter);
			new Thread(threadProc)
			{
				IsBackground = true
			}.Start();
		}

		protected abstract void HandlePacket(int index);

		private void threadProc(object state)
		{
			IsRunning = true;
			while (IsRunning)
			{
				if (Transport.Read(Buffer, 64) >= 64)
				{
					for (int i = 0; i < 64; i += 5)
					{
						HandlePacket(i);
					}
				}
				Thread.Sleep(UpdateInterval);
			}
		}
	}
}
