// Stands in for the Bmob SDK: the Unity component through which the game sends requests to the Bmob cloud
// (here cn.bmob.http.BmobCloud). Each answer reaches its callback on a later frame, from Update, as the
// real SDK answers asynchronously.
using System;
using System.Collections.Generic;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using UnityEngine;

namespace cn.bmob.api
{
    /// <summary>
    /// On failure resp is null and exception says why.
    /// </summary>
    public delegate void BmobCallback<T>(T resp, BmobException exception);

    public class BmobUnity : MonoBehaviour
    {
        private class Answer
        {
            public int frame;
            public Action deliver;
        }

        private List<Answer> _answers = new List<Answer>();

        public void Create(string tablename, IBmobWritable data, BmobCallback<CreateCallbackData> callback)
        {
            Dictionary<string, object> columns = Columns(data);
            Request(() => BmobCloud.Create(tablename, columns), callback);
        }

        public void Update(string tablename, string objectId, IBmobWritable data, BmobCallback<UpdateCallbackData> callback)
        {
            Dictionary<string, object> columns = Columns(data);
            Request(() => BmobCloud.Update(tablename, objectId, columns), callback);
        }

        public void Get<T>(string tablename, string objectId, BmobCallback<T> callback) where T : IBmobWritable, new()
        {
            Request(() => BmobCloud.Get(tablename, objectId), callback);
        }

        private static Dictionary<string, object> Columns(IBmobWritable data)
        {
            BmobOutput output = new BmobOutput();
            data.write(output, true);
            return output.columns;
        }

        /// <summary>
        /// Sends now and keeps the answer, read into a new T, for a later frame.
        /// </summary>
        private void Request<T>(Func<Dictionary<string, object>> send, BmobCallback<T> callback) where T : IBmobWritable, new()
        {
            T resp = default(T);
            BmobException error = null;
            try
            {
                Dictionary<string, object> reply = send();
                resp = new T();
                resp.readFields(new BmobInput(reply));
            }
            catch (BmobException e)
            {
                error = e;
            }
            catch (Exception e)
            {
                resp = default(T);
                error = new BmobException(e);
            }
            Answer answer = new Answer();
            answer.frame = Time.frameCount;
            answer.deliver = () => callback(resp, error);
            _answers.Add(answer);
        }

        /// <summary>
        /// Unity's per-frame message: delivers the answers to requests sent on earlier frames, in order.
        /// </summary>
        void Update()
        {
            int frame = Time.frameCount;
            List<Answer> due = _answers.FindAll(a => a.frame < frame);
            _answers.RemoveAll(a => a.frame < frame);
            foreach (Answer answer in due)
            {
                answer.deliver();
            }
        }
    }
}
