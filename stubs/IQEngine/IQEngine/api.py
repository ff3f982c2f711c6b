# Stand-in for IQEngine.api: the functions a strategy imports with "from IQEngine.api import *".
# They act on the back test running in this process (set by IQEngine.core.engine).

__all__ = ['order', 'logger']

_env = None


def order(order_book_id, amount, side='BUY'):
    """Buys or sells amount units of order_book_id at the current bar's close; returns the order id,
    or None when the order is rejected (no bar, not enough cash or holding)."""
    return _env.order(order_book_id, amount, side)


class _UserLogger(object):
    def debug(self, msg):
        _env.log('USER_LOG', 'DEBUG', msg)

    def info(self, msg):
        _env.log('USER_LOG', 'INFO', msg)

    def warning(self, msg):
        _env.log('USER_LOG', 'WARNING', msg)

    warn = warning

    def error(self, msg):
        _env.log('USER_LOG', 'ERROR', msg)


logger = _UserLogger()
