/*
 * Routes task events to handler classes by reflection. The constructor scans the entry assembly
 * for ITaskHandler types, keys each one by the generic argument of its ITaskHandler`1 interface,
 * and keeps a list of handler types per task type. RegisterTask and UNRegisterTask change these
 * lists afterwards. ChangeConnectState and TaskSendMessage look up the task's runtime type, create
 * a fresh handler instance for each listed type and invoke the matching method by name. Instance
 * fields of a handler do not survive from one dispatch to the next.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace TTManager
{
    public class TTaskBus
    {
        /// <summary>
        /// Keys are exact task types, and dispatch looks them up with the runtime type, so a
        /// handler listed for a base type is not found for a derived task.
        /// </summary>
        private readonly ConcurrentDictionary<Type, List<Type>> _eventAndHandlerMapping;
        /// <summary>
        /// One bus for the whole program, so types added with RegisterTask stay for every dispatch.
        /// </summary>
        public static TTaskBus Default { get; } = new TTaskBus();
        public TTaskBus()
        {
            _eventAndHandlerMapping = new ConcurrentDictionary<Type, List<Type>>();
            MapEventToHandler();
        }

        private void MapEventToHandler()
        {
            // Only entry-assembly types are scanned; handlers in other assemblies reach the map
            // only through RegisterTask.
            var typeList = Assembly.GetEntryAssembly().GetTypes();
            foreach (var type in typeList)
            {
                if (typeof(ITaskHandler).IsAssignableFrom(type))//获取继承ITaskHandler的类
                {
                    // Matched by name; a class implementing ITaskHandler<T> for two task types
                    // makes GetInterface throw AmbiguousMatchException.
                    Type handlerType = type.GetInterface("ITaskHandler`1");
                    if (handlerType != null)
                    {
                        // The generic argument becomes the key, e.g. a class implementing
                        // ITaskHandler<P2PTask> is listed under typeof(P2PTask).
                        Type eventType = handlerType.GetGenericArguments()[0];
                        if (_eventAndHandlerMapping.ContainsKey(eventType))
                        {//一个事件对应多个处理方法
                            List<Type> types = _eventAndHandlerMapping[eventType];
                            types.Add(type);
                            _eventAndHandlerMapping[eventType] = types;
                        }
                        else
                        {//一个事件只对应一个处理方法
                            List<Type> types = new List<Type>() { type };
                            _eventAndHandlerMapping[eventType] = types;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 注册物理Task
        /// </summary>
        public void RegisterTask<TTecnoTask>(Type eventHandler)
        {

            List<Type> types;
            // An unknown task type gets a new list, and a handler already listed is not added
            // twice, so repeated calls change nothing; the type is not checked against
            // ITaskHandler here.
            if (!_eventAndHandlerMapping.TryGetValue(typeof(TTecnoTask), out types))
            {
                types = new List<Type>();
            }

            if (!types.Contains(eventHandler))
            {
                types.Add(eventHandler);
                _eventAndHandlerMapping[typeof(TTecnoTask)] = types;
            }
        }

        public void UNRegisterTask<TTecnoTask>(Type eventHandler)
        {
            List<Type> types;
            // A missing key leaves types null, so unknown task types and unlisted handlers are
            // ignored; an emptied list stays in the map and dispatch skips it through the Count
            // check.
            _eventAndHandlerMapping.TryGetValue(typeof(TTecnoTask), out types);
            if (types != null && types.Contains(eventHandler))
            {
                types.Remove(eventHandler);
                _eventAndHandlerMapping[typeof(TTecnoTask)] = types;
            }
        }

        /// <summary>
        /// 改变上层连接状态
        /// </summary>
        public void ChangeConnectState<TTecnoTask>(TTecnoTask eventData, TaskState connectState) where TTecnoTask : ITTask
        {
            List<Type> types;
            // No entry or an empty list means the call does nothing and raises no error.
            _eventAndHandlerMapping.TryGetValue(eventData.GetType(), out types);
            if (types != null && types.Count > 0)
            {
                foreach (var type in types)
                {
                    //获取处理入口方法
                    var method = type.GetMethod("ChangeConnectState");
                    if (method != null)
                    {
                        // A new instance per handler per call needs a public parameterless
                        // constructor; an exception thrown inside the handler comes back wrapped
                        // in TargetInvocationException.
                        var obj = Activator.CreateInstance(type);//创建类实例
                        method.Invoke(obj, new object[] { eventData, connectState });
                    }
                }
            }
        }


        /// <summary>
        /// 当前Task发送的消息
        /// </summary>
        /// <typeparam name="TTecnoTask"></typeparam>
        /// <param name="eventData"></param>
        public void TaskSendMessage<TTecnoTask>(TTecnoTask eventData, string json) where TTecnoTask : ITTask
        {
            List<Type> types;
            // Same lookup as ChangeConnectState; the JSON is passed to each handler's
            // TaskReceiveMessage, so a send on the bus is a receive on the handler side.
            _eventAndHandlerMapping.TryGetValue(eventData.GetType(), out types);
            if (types != null && types.Count > 0)
            {
                foreach (var type in types)
                {
                    //获取处理入口方法
                    var method = type.GetMethod("TaskReceiveMessage");
                    if (method != null)
                    {
                        var obj = Activator.CreateInstance(type);//创建类实例
                        method.Invoke(obj, new object[] { eventData, json });
                    }
                }
            }
        }
    }
}
