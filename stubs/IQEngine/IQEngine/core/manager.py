# Stand-in for IQEngine.core.manager: runs back-test jobs in a pool of worker processes and hands
# the message dicts they send to a callback, in batches, from a thread of this process.
import itertools
import multiprocessing
import os
import queue
import sys
import threading


def _python():
    # Inside a host program sys.executable is no sure guide; workers run this Python's interpreter.
    return os.path.join(sys.exec_prefix, 'bin', 'python%d.%d' % sys.version_info[:2])


def _work(jobs, messages, stopped, parent_pid):
    from IQEngine.core import engine
    # A worker ends when the process that started it is gone.
    while os.getppid() == parent_pid:
        try:
            job_id, config = jobs.get(timeout=1)
        except queue.Empty:
            continue
        engine.run(job_id, config, messages.put, lambda: job_id in stopped[:])


class IQERunningManager(object):
    def __init__(self):
        self._ids = itertools.count(1)

    def pool(self, proc_count=1, call_back_func=None):
        ctx = multiprocessing.get_context('spawn')
        ctx.set_executable(_python())
        self._jobs = ctx.Queue()
        self._messages = ctx.Queue()
        # Ids of the last jobs asked to stop, checked by the workers before each bar.
        self._stopped = ctx.Array('q', 16)
        self._stop_count = 0
        for _ in range(proc_count):
            ctx.Process(target=_work, args=(self._jobs, self._messages, self._stopped, os.getpid()),
                        daemon=True).start()
        threading.Thread(target=self._relay, args=(call_back_func,), daemon=True).start()

    def add_job(self, config):
        job_id = next(self._ids)
        self._jobs.put((job_id, config))
        return str(job_id)

    def stop_task(self, task_id):
        if task_id is None:
            return
        with self._stopped.get_lock():
            self._stopped[self._stop_count % len(self._stopped)] = int(task_id)
            self._stop_count += 1

    def _relay(self, call_back_func):
        while True:
            batch = [self._messages.get()]
            while len(batch) < 100:
                try:
                    batch.append(self._messages.get_nowait())
                except queue.Empty:
                    break
            try:
                call_back_func(batch)
            except Exception as e:
                print('IQEngine: message callback failed: %r' % e, file=sys.stderr)
