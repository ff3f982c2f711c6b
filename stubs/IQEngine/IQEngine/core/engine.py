# Stand-in for the back test of the IQEngine package: one job in a worker process. It reads daily
# bars from CSV files (<order_book_id>.csv: date,open,close,volume), runs the strategy over the
# benchmark's trading days, fills orders at the bar's close with commission and tax, and sends the
# message dicts the client reads: STRATEGY_LOG/USER_LOG, DAILY_STATISTICS, RISK_CALCULATION,
# PROFILER_RESULT (profiling on), DEBUGGER_LISTENING (debugging on; no debugger is served) and
# SYSTEM_EXIT.
import cProfile
import csv
import datetime
import importlib.util
import io
import math
import os
import pstats
import traceback

from IQEngine import api

BENCHMARK = '000300.XSHG'
COMMISSION_RATE = 0.0008
MIN_COMMISSION = 5.0
TAX_RATE = 0.001
LEVELS = {'DEBUG': 10, 'INFO': 11, 'WARNING': 13, 'ERROR': 14}


class StopRequested(Exception):
    pass


class Bar(object):
    def __init__(self, order_book_id, date, row):
        self.order_book_id = order_book_id
        self.datetime = date
        self.open = float(row['open'])
        self.close = float(row['close'])
        self.volume = int(row['volume'])


class Position(object):
    def __init__(self):
        self.amount = 0
        self.avg_price = 0.0
        self.last_price = 0.0

    @property
    def market_value(self):
        return self.amount * self.last_price


class Portfolio(object):
    def __init__(self, cash):
        self.cash = cash
        self.positions = {}

    @property
    def market_value(self):
        return sum(p.market_value for p in self.positions.values())

    @property
    def total_value(self):
        return self.cash + self.market_value


class Context(object):
    pass


def data_folder(data_path):
    # The client passes a path below its Python home, with Windows separators. Where the package is
    # installed elsewhere, the same folder below the package's own location is read.
    path = data_path.replace('\\', '/')
    if os.path.isdir(path):
        return path
    site = os.path.dirname(os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
    return os.path.join(site, path.split('site-packages/')[-1])


def load_bars(folder):
    bars = {}
    for name in os.listdir(folder):
        if name.endswith('.csv'):
            order_book_id = name[:-4]
            with open(os.path.join(folder, name)) as f:
                bars[order_book_id] = {row['date']: row for row in csv.DictReader(f)}
    return bars


def std(values):
    if len(values) < 2:
        return 0.0
    mean = sum(values) / len(values)
    return math.sqrt(sum((v - mean) ** 2 for v in values) / (len(values) - 1))


def risk(returns, bench_returns, values, start_value, bench_total):
    """Risk figures of the daily returns so far, annualised over 252 days, risk-free rate 0."""
    n = len(returns)
    total = values[-1] / start_value - 1
    annual = (1 + total) ** (252.0 / n) - 1
    bench_annual = (1 + bench_total) ** (252.0 / n) - 1
    vol, bench_vol = std(returns) * math.sqrt(252), std(bench_returns) * math.sqrt(252)
    mr, mb = sum(returns) / n, sum(bench_returns) / n
    var_b = sum((b - mb) ** 2 for b in bench_returns)
    beta = sum((r - mr) * (b - mb) for r, b in zip(returns, bench_returns)) / var_b if var_b else 0.0
    downside = math.sqrt(sum(min(r, 0) ** 2 for r in returns) / n) * math.sqrt(252)
    excess = [r - b for r, b in zip(returns, bench_returns)]
    excess_std = std(excess)
    peak, drawdown = start_value, 0.0
    for v in values:
        peak = max(peak, v)
        drawdown = max(drawdown, 1 - v / peak)
    return {
        'total_return': total, 'annual_return': annual, 'benchmark_annual_return': bench_annual,
        'algorithm_volatility': vol, 'benchmark_volatility': bench_vol,
        'alpha': annual - beta * bench_annual, 'beat': beta,
        'sharp': annual / vol if vol else 0.0, 'sortino': annual / downside if downside else 0.0,
        'info_ratio': (mr - mb) / excess_std * math.sqrt(252) if excess_std else 0.0,
        'max_drawdown': drawdown,
        'daily_win_ratio': sum(1 for r, b in zip(returns, bench_returns) if r > b) / float(n),
    }


class Env(object):
    """The running back test: the strategy's account, the current bars and the messages."""

    def __init__(self, job_id, emit, cash):
        self.instance_name = 'IQEngine-%s' % job_id
        self.emit = emit
        self.portfolio = Portfolio(cash)
        self.bar_dict = {}
        self.date = None
        self.trades = []
        self.order_ids = 0

    def send(self, title, data, time=None):
        time = time or datetime.datetime.now()
        self.emit({'title': title, 'datetime': time.strftime('%Y-%m-%d %H:%M:%S.%f'),
                   'instance_name': self.instance_name, 'data': data})

    def log(self, title, level, msg):
        self.send(title, {'level': LEVELS[level], 'msg': str(msg)})

    def order(self, order_book_id, amount, side='BUY'):
        side, amount = side.upper(), int(amount)
        bar = self.bar_dict.get(order_book_id)
        if bar is None or amount <= 0:
            self.log('STRATEGY_LOG', 'WARNING', 'order %s %s %s rejected: no bar on %s' % (side, amount, order_book_id, self.date))
            return None
        position = self.portfolio.positions.setdefault(order_book_id, Position())
        price = bar.close
        if side == 'SELL':
            amount = min(amount, position.amount)
        value = price * amount
        commission = max(value * COMMISSION_RATE, MIN_COMMISSION)
        tax = value * TAX_RATE if side == 'SELL' else 0.0
        if amount <= 0 or (side == 'BUY' and value + commission > self.portfolio.cash):
            self.log('STRATEGY_LOG', 'WARNING', 'order %s %s %s rejected: not enough %s' % (side, amount, order_book_id, 'cash' if side == 'BUY' else 'holding'))
            return None
        if side == 'BUY':
            position.avg_price = (position.avg_price * position.amount + value) / (position.amount + amount)
            position.amount += amount
            self.portfolio.cash -= value + commission
        else:
            position.amount -= amount
            self.portfolio.cash += value - commission - tax
        position.last_price = price
        self.order_ids += 1
        order_id = str(self.order_ids)
        time = self.date.strftime('%Y-%m-%d 15:00:00')
        self.trades.append({
            'order_id': order_id, 'id': order_id, 'symbol': order_book_id, 'entrust_direction': side,
            'futures_direction': None, 'last_amount': amount, 'last_price': price,
            'commission': commission, 'tax': tax, 'transaction_cost': commission + tax,
            'trading_datetime': time, 'datetime': time})
        return order_id


def run(job_id, config, emit, stopped):
    strategy_config = config['strategy']
    other = config.get('other') or {}
    cash = float(strategy_config['accounts']['stock'])
    env = api._env = Env(job_id, emit, cash)
    profiler = cProfile.Profile() if other.get('enable_profiler') else None
    call = profiler.runcall if profiler else (lambda f, *args: f(*args))
    code, error = 0, None
    try:
        if strategy_config.get('frequency', '1d') != '1d':
            raise ValueError('frequency %s: only daily bars are served' % strategy_config['frequency'])
        bars = load_bars(data_folder(config['system']['data_path']))
        start, end = strategy_config['start_date'].replace('-', ''), strategy_config['end_date'].replace('-', '')
        days = sorted(d for d in bars[BENCHMARK] if start <= d <= end)
        spec = importlib.util.spec_from_file_location('strategy', strategy_config['path'])
        strategy = importlib.util.module_from_spec(spec)
        spec.loader.exec_module(strategy)
        if other.get('enable_debug'):
            env.send('DEBUGGER_LISTENING', {'path': strategy_config['path']})
        env.log('STRATEGY_LOG', 'INFO', 'strategy started, %d trading days' % len(days))
        context = Context()
        context.portfolio = env.portfolio
        call(strategy.initialize, context)
        bench_start = float(bars[BENCHMARK][days[0]]['open']) if days else 1.0
        bench_last, last_value = bench_start, cash
        returns, bench_returns, values = [], [], []
        for day in days:
            if stopped():
                raise StopRequested()
            env.date = context.now = datetime.datetime.strptime(day, '%Y%m%d')
            env.bar_dict = {k: Bar(k, env.date, v[day]) for k, v in bars.items() if day in v}
            env.trades = []
            for order_book_id, position in env.portfolio.positions.items():
                if order_book_id in env.bar_dict:
                    position.last_price = env.bar_dict[order_book_id].close
            call(strategy.handle_data, context, env.bar_dict)
            total_value, bench_close = env.portfolio.total_value, env.bar_dict[BENCHMARK].close
            returns.append(total_value / last_value - 1)
            bench_returns.append(bench_close / bench_last - 1)
            values.append(total_value)
            date = env.date.strftime('%Y-%m-%d')
            risk_result = risk(returns, bench_returns, values, cash, bench_close / bench_start - 1)
            env.send('DAILY_STATISTICS', {
                'summary': {
                    'date': date, 'start_date': strategy_config['start_date'], 'end_date': strategy_config['end_date'],
                    'run_type': strategy_config.get('run_type'), 'strategy_file': strategy_config['path'],
                    'benchmark': BENCHMARK, 'daily_pnl': total_value - last_value, 'total_value': total_value,
                    'cash': env.portfolio.cash, 'STOCK': total_value, 'units': cash, 'unit_net_value': total_value / cash,
                    'total_returns': total_value / cash - 1, 'benchmark_total_value': cash * bench_close / bench_start,
                    'benchmark_total_returns': bench_close / bench_start - 1},
                'STOCK_positions': [
                    {'symbol': k, 'date': date, 'amount': p.amount, 'avg_price': p.avg_price,
                     'last_price': p.last_price, 'market_value': p.market_value}
                    for k, p in env.portfolio.positions.items() if p.amount > 0],
                'trades': env.trades,
                'risk_result': risk_result}, env.date.replace(hour=15))
            last_value, bench_last = total_value, bench_close
        if days:
            env.send('RISK_CALCULATION', risk_result)
    except StopRequested:
        env.log('STRATEGY_LOG', 'INFO', 'strategy stopped')
    except Exception as e:
        code, error = 1, '%s: %s' % (type(e).__name__, e)
        env.log('STRATEGY_LOG', 'ERROR', traceback.format_exc())
    if profiler:
        text = io.StringIO()
        pstats.Stats(profiler, stream=text).sort_stats('cumulative').print_stats(20)
        env.send('PROFILER_RESULT', {'profiler_result': text.getvalue()})
    env.send('SYSTEM_EXIT', {'code': code, 'exception': error})
