/*
 * Turns ProcessData into a process through its CreateProcess, handing it the DI container, and
 * sets its StartedAt to the current UTC Unix time before returning it.
 */
using Zenject;
using System;

namespace PrisaLin
{
    public class ProcessCreator : IProcessCreator
    {        
		private readonly DiContainer _container;

        public ProcessCreator(DiContainer container)
        {
            _container = container;
        }

        public IProcess Create(ProcessData data)
        {
			var process = data.CreateProcess(_container) as IProcess;

			// Обновляем время начала миссии
			process.StartedAt = Utils.ConvertToUnixTimestamp( System.DateTime.UtcNow);

			return process;
		}
    }
}
