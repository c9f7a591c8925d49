/*
 * Run takes a stack of subscriptions and Stop takes nothing; both bodies are empty.
 */
using System;
using System.Collections.Generic;

namespace Plugin.NewPay
{
	public static class Main
	{
		public static void Run(Stack<IDisposable> subscriptions)
		{
		}

		public static void Stop()
		{
		}
	}
}
