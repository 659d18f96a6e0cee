/*
 * Runs an API request, retrying on network errors with growing delays. The constructor marks the
 * retryer running and schedules the first attempt after its delay on the HTTP singleton. A WWW
 * error schedules another attempt, and once retries are used up NetworkError is reported. Any
 * other error, or success, clears isRunning and calls back at once. RequestWithRetry builds the
 * retryer and returns a coroutine that yields until isRunning goes false.
 */
using System;
using UnityEngine;

namespace President.Networking {
    public class ApiRequestRetryer<T> {
        int m_delayMax;

        #region Public Methods

        public ApiRequestRetryer(Api<T> api, Action<Error, T, WWW> callback, int retry, int delay, int delayMax) {
            isRunning = true;
            m_delayMax = delayMax;
            Send(retry, delay, api, callback);
        }

        public bool isRunning { get; private set; }
    #endregion

        #region Private Methods
        bool Send(int retry, int delay, Api<T> api, Action<Error, T, WWW> callback) {
            // A count of zero ends the chain. A false return tells the failed attempt to report
            // NetworkError itself.
            if (retry == 0) {
                return false;
            }

            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<HTTP>.Instance, delay, () => {
                api.Request((error, ret, www) => {
                    if (error.hasError) {
                        bool hasRetry = false;
                        if (error.isWWWError) {
                            // New delay is 2 × delay + 4, capped at delayMax. Example with delay 0
                            // and max 30: 0, 4, 12, 28, then 30. With the default 3 retries the
                            // attempts wait 0, 4 and 12 seconds before NetworkError.
                            hasRetry = Send(retry - 1, Mathf.Min(delay + delay + 4, m_delayMax), api, callback);
                            if (!hasRetry) {
                                isRunning = false;
                                // The request's own error is replaced by the generic NetworkError
                                // when retries run out.
                                callback(Error.NetworkError, default(T), www);
                            }
                        }
                        else {
                            isRunning = false;
                            callback(error, default(T), www);
                        }
                        return;
                    }

                    isRunning = false;
                    callback(Error.None, ret, www);
                });
            });
           
            return true;
        }
        #endregion

        #region Coroutines
        public UnityEngine.YieldInstruction WaitForFinish() {
            return SingletonBehaviour<HTTP>.Instance.StartCoroutine(_WaitForFinish());
        }

        System.Collections.IEnumerator _WaitForFinish() {
            // Checked once per frame; the coroutine ends on the first frame isRunning is false.
            while (isRunning) {
                yield return null;
            }
         }
        #endregion
    }

    //-----------------------------------------------------
    static public class ApiRequestRetryerExtensions {
        static public UnityEngine.YieldInstruction RequestWithRetry<T>(this Api<T> api, Action<Error, T, WWW> callback, int retry = 3, int delay = 0, int delayMax = 30) {
            var r = new ApiRequestRetryer<T>(api, callback, retry, delay, delayMax);
            return r.WaitForFinish();
        }
        //--------------------
        static public UnityEngine.YieldInstruction RequestWithRetry<T>(this Api<T> api, Action<Error, T> callback, int retry = 3, int delay = 0, int delayMax = 30) {
            // Drops the WWW argument and keeps the same retry, delay and cap values.
            return api.RequestWithRetry((e, t, w) => {
                callback(e, t);
            }, retry, delay, delayMax);
        }
    }
}
