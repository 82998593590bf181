/*
 * Queues player operation commands, ages them each frame, and decides which ones run. Attack
 * commands always queue, and one runs only while its elapsed time is within effectTime. Any other
 * type is queued only if no command of that type is already waiting. update must run each frame
 * for elapsed times to grow.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GamePlay
{
    public class CommandManager
    {
        private ExtendList<OperationCommand> _commandQueue;
		
        /// <summary>
        /// Validity window for commands. Example: with 0.2, an attack aged 0.15 can still fire, but
        /// at 0.25 it is skipped and removed on the next cleanup.
        /// </summary>
        public float effectTime;

        public CommandManager()
        {
            this._commandQueue = new ExtendList<OperationCommand>();
        }

        public void update(float dt)
        {
            foreach (var command in _commandQueue.ToArray)
            {
                command.update(dt);
            }
        }
        
        public void addCommand(OperationCommand command)
        {
            if (command.type == OperationType.Attack)
            {
                _commandQueue.Add(command);
            }
            else
            {
               // For non-attack types the check ignores age, so a second command of that type is
               // dropped until triggerLastValidSkillCommand removes the first.
               var lastCommand = getLastValidCommand(command.type);
               if (lastCommand == null)
                {
                    _commandQueue.Add(command);
                }
            }
        }
        
        public OperationCommand getLastValidCommand(OperationType type)
        {
            OperationCommand latestCommand = null;
            // Scans from the newest command back. For attacks it returns the newest one still
            // inside effectTime; for other types it returns the newest of that type.
            for(int i = _commandQueue.Count; i > 0; --i)
            {
                var command = _commandQueue[i - 1];
                if (command.type == type)
                {
                    if (command.type == OperationType.Attack)
                    {
                        if (command.elapsed <= effectTime)
                        {
                            latestCommand = command;
                            break;
                        }
                    }
                    else
                    {
                        latestCommand = command;
                        break;
                    }
                }
            }
            return latestCommand;
        }

        private void cleanupCommand(OperationCommand command)
        {
            _commandQueue.Remove(command);
        }

        /// <summary>
        /// Only commands of the given type decide whether to clean up. Once one is expired, though,
        /// RemoveAll drops expired commands of every type.
        /// </summary>
        public void cleanupExpiredCommand(OperationType type)
        {
            var needRemove = false;
            foreach (var command in _commandQueue.ToArray)
            {
                if (command.type == type)
                {
                    if (command.elapsed > effectTime)
                    {
                        needRemove = true;
                    }
                }
            }
            if (needRemove)
            {
                _commandQueue.RemoveAll((x) => {
                    return x.elapsed > effectTime;
                });
            }
        }
		
        public void cleanupAllCommand()
        {
			_commandQueue.Clear();
        }

        /// <summary>
        /// Returns true when an attack ran. The invoked command stays queued until it is older than
        /// effectTime.
        /// </summary>
        public bool triggerLastValidAttackCommand()
        {
            var needRemove = false;
            var command = getLastValidCommand(OperationType.Attack);
            if (command != null)
            {
                command.invokeCommand();
                needRemove = true;

            }
            cleanupExpiredCommand(OperationType.Attack);
            return needRemove;
        }

        /// <summary>
        /// Runs every queued non-attack command in queue order, then removes exactly those, marked
        /// through deleteLater.
        /// </summary>
        public void triggerLastValidSkillCommand()
        {
            var needRemove = false;
            foreach (var command in _commandQueue.ToArray)
            {
                if (command.type == OperationType.Attack)
                {
                    continue;
                }
                command.invokeCommand();
                command.deleteLater = true;
                needRemove = true;
            }
            if (needRemove)
            {
                _commandQueue.RemoveAll((x) => {
                    return x.deleteLater;
                });
            }
        }
    }
}
